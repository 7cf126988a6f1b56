using System;
using System.Linq;
using ME;
using ME.Entity;
using ME.UI;
using pelvavio;
using pelvavio.game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The character and equipment jobs from the start, against the server stand-in.
    [Collection("Lua")]
    public class EquipmentTests
    {
        // The start up to the home screen for the warrior the server made, in a fresh load of the game.
        static GameRun FromStart()
        {
            var run = new GameRun();
            Start.Host.Run(900, 1f / 30f, () => Shown<MainUI>() != null);
            Assert.NotNull(Shown<MainUI>());
            return run;
        }

        static T Shown<T>() where T : Component
        {
            var t = UnityEngine.Object.FindObjectOfType<T>();
            return t != null && t.gameObject.activeInHierarchy ? t : null;
        }

        // The tip showing the item (the worn one has a tip of its own beside it).
        static EquipTipsUI Tip(int id)
        {
            return UnityEngine.Object.FindObjectsOfType<EquipTipsUI>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.equip != null && t.equip.id == id);
        }

        static void Click(Component c)
        {
            c.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }

        static void Until(Func<bool> done)
        {
            Start.Host.Run(600, 1f / 30f, done);
            Assert.True(done());
        }

        // 角色信息界面: the weapon slot's bag, the better sword's tip, wear it: the slot, the attack and the
        // server's worn gear change; the helmet's tip takes it off; the weapon's is refused.
        [Fact]
        public void CharacterPanelWearsAnEquipment()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(WearsAnEquipment));
        }

        static void WearsAnEquipment()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                var ui = Shown<EquipmentUI>();
                Assert.Equal(5001, PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand).id);

                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Hand));
                Click(ui.bag.GetComponentsInChildren<UIItemTemplate>().First(i => i.item != null && i.item.id == 5002));
                Until(() => Tip(5002) != null);
                Click(Tip(5002).equipbutton);
                Until(() => run.server.WornGear(run.user).Any(e => e.item_id == 5002) && !GameConnection.IsPending<MessageResponse>());

                Assert.Equal(5002, PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand).id);
                // attack = (skill power 50 + weapon power + physical damage 8 + strength) * 2.5 (skill time 1 s)
                var sword = run.server.WornGear(run.user).First(e => e.item_id == 5002).equipattr;
                Func<int, int> rule = type => sword.Where(a => a.attr.attrtype == type).Sum(a => a.attr.value);
                Assert.Equal(Mathf.RoundToInt((50 + rule(115) + rule(21) + rule(1)) * 2.5f).ToString(), ui.attactText.text);

                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Head));
                Until(() => Tip(5004) != null);
                var helmet = Tip(5004).equip;
                Click(Tip(5004).equipbutton);
                Until(() => run.server.FindPackItem(run.user, helmet.guid) != null);
                Assert.Null(PlayerManager.mainSoldier.GetEquip(EEquipPart.Head));

                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Hand));
                Until(() => Tip(5002) != null);
                Click(Tip(5002).equipbutton);
                Start.Host.Run(15, 1f / 30f, null);
                Assert.Equal(5002, PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand).id);
                Assert.Contains(run.server.WornGear(run.user), e => e.item_id == 5002);
            }
        }
    
        // The skills tab: a spell goes to the first empty slot, then is taken out (its card no longer equipped); each answer changes its
        // slot once (an earlier request's handler does not run again); the extra skill tab fills the extra slot.
        [Fact]
        public void CharacterPanelEquipsASkill()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(EquipsASkill));
        }

        static void EquipsASkill()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                Click(Shown<CharacterUI>().transform.Find("页签/技能"));
                Until(() => Shown<SkillUI>() != null);
                var slots = run.server.SpellSlots(run.user);
                Assert.Equal(new[] { 5111, -1, -1 }, slots);

                var ui = Shown<SkillUI>();
                Func<SkillItem> item = () => ui.GetComponentsInChildren<SkillItem>().FirstOrDefault(i => i.skilldata != null && i.skilldata.id == 5112);
                Until(() => item() != null);
                Click(item().iconbutton);
                Until(() => PlayerManager.mainPlayer.profession.GetSpellSlot(1).id == 5112);
                Assert.Equal(new[] { 5111, 5112, -1 }, slots);

                int changes = 0;
                PlayerManager.mainPlayer.SpellSlotChanged += (slot, old) => changes++;
                // the card shows equipped (after its 0.5 s effect) before the slot is emptied
                Start.Host.Run(30, 1f / 30f, null);
                Click(ui.equipedSkillItemArray[1].iconGo.transform);
                Until(() => PlayerManager.mainPlayer.profession.GetSpellSlot(1).id == -1);
                Start.Host.Run(30, 1f / 30f, null);
                Assert.Equal(new[] { 5111, -1, -1 }, slots);
                Assert.Equal(1, changes);
                Assert.False(item().stateGo.activeSelf);

                // the extra skill tab: the berserk skill goes to the extra slot
                Click(Shown<CharacterUI>().transform.Find("页签/特技"));
                Until(() => Shown<ExSkillUI>() != null && Shown<ExSkillUI>().GetComponentsInChildren<ExSkillItem>().Any(i => i.skilldata != null && i.skilldata.id == 5121));
                Click(Shown<ExSkillUI>().GetComponentsInChildren<ExSkillItem>().First(i => i.skilldata != null && i.skilldata.id == 5121).iconbutton);
                Until(() => PlayerManager.mainPlayer.profession.specialSlot.id == 5121);
                Assert.Equal(5121, run.user.exSkill[Profession.enmProfession_Warrior]);
            }
        }
    
        // 转职界面 from the equipment tab: the mage's button; the soldier and the server take the mage.
        [Fact]
        public void ChangeProfessionScreenMakesAMage()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(MakesAMage));
        }

        static void MakesAMage()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                Click(Shown<EquipmentUI>().transform.Find("转职"));
                Until(() => Shown<ChangeProfessionUI>() != null);
                Click(Shown<ChangeProfessionUI>().transform.Find("法师"));
                Until(() => PlayerManager.mainSoldier.clazz == Profession.enmProfession_Mage);

                Assert.Equal(Profession.enmProfession_Mage, run.user.profession);
                Assert.Null(PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand));
                Assert.Equal(5141, PlayerManager.mainPlayer.profession.GetSpellSlot(0).id);
            }
        }
    
        // The inlay tab: the rune, then the worn sword, select, inlay: the sword carries the rune's
        // property on both sides and the rune leaves the bag.
        [Fact]
        public void CharacterPanelInlaysARune()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(InlaysARune));
        }

        static void InlaysARune()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                Click(Shown<CharacterUI>().transform.Find("页签/镶嵌"));
                Until(() => Shown<InlayUI>() != null);
                var ui = Shown<InlayUI>();
                Func<int, UIItemTemplate> cell = id => ui.bag.GetComponentsInChildren<UIItemTemplate>().FirstOrDefault(i => i.item != null && i.item.id == id);
                Until(() => cell(5201) != null);
                Click(cell(5201));
                Until(() => cell(5001) != null);
                Click(cell(5001));
                Click(ui.selectEquip);
                Click(ui.inlayButton);
                var sword = PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand);
                Until(() => sword.GetRuleByMode(ERuleMode.Rune) != null);

                Assert.Contains(run.server.WornGear(run.user)[0].equipattr, a => a.part == (pelvavio.game.ClientEquipAttrPart)ERuleMode.Rune);
                Assert.DoesNotContain(run.user.pack, i => i.item_id == 5201);
                Assert.Empty(PlayerManager.mainPlayer.GetAllRunes(false));
            }
        }
    
        // Tips: the leather armour's tip lists its fixed and random properties and its suite (one of two worn,
        // the bonus grey); its equip button wears it: two of two, the bonus green; a piece of no suite shows none.
        [Fact]
        public void TipShowsPropertiesAndSuite()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(ShowsPropertiesAndSuite));
        }

        static void ShowsPropertiesAndSuite()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                var ui = Shown<EquipmentUI>();
                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Body));
                Click(ui.bag.GetComponentsInChildren<UIItemTemplate>().First(i => i.item != null && i.item.id == 5003));
                Until(() => Tip(5003) != null);
                var tip = Tip(5003);
                var armour = run.user.pack.First(i => i.item_id == 5003);
                Assert.Equal("生命:", tip.inherentattrnameArray[0].text);
                Assert.Equal("100", tip.inherentattrcontentArray[0].text);
                Assert.Equal("护甲 +" + armour.equipattr.First(a => a.attr.attrtype == 7).attr.value, tip.randomattrnameArray[0].text);
                Assert.Equal("套装: 皮革套装(1/2)", tip.closesetName.text);
                Assert.Equal(new Color32(92, 92, 92, 255), (Color32)tip.opensetattrcontentArray[0].color);

                Click(tip.equipbutton);
                Until(() => PlayerManager.mainSoldier.GetEquip(EEquipPart.Body) != null);
                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Body));
                Until(() => Tip(5003) != null && Tip(5003).equip.used);
                Assert.Equal("套装: 皮革套装(2/2)", Tip(5003).closesetName.text);
                // defence = hit points 100 / (1 - armour / (armour + level 100)) * 0.05
                float armourValue = run.server.WornGear(run.user).SelectMany(e => e.equipattr).Where(a => a.attr.attrtype == 7).Sum(a => a.attr.value);
                Assert.Equal(Mathf.RoundToInt(100f / (1f - armourValue / (armourValue + 100f)) * 0.05f).ToString(), ui.defentText.text);
                Assert.Equal(new Color32(132, 223, 3, 255), (Color32)Tip(5003).opensetattrcontentArray[0].color);

                // the dragon scale armour is of no suite: its tip shows none
                Click(ui.bag.GetComponentsInChildren<UIItemTemplate>().First(i => i.item != null && i.item.id == 5006));
                Until(() => Tip(5006) != null);
                Assert.False(Tip(5006).closesetName.gameObject.activeInHierarchy);
            }
        }
    
        // A screen the equipment workshop's menu opens: a tap on the workshop, then its menu item of that
        // service (the item calls LoadProxy(service.uiPath)).
        static T OpenService<T>(string service, float z = 32) where T : Component
        {
            HomeTests.Tap(new Vector3(32, 0, z));
            Start.Play.Run(new[] { "wait-for funItems/" + service, "click funItems/" + service });
            Until(() => Shown<T>() != null);
            return Shown<T>();
        }

        static UIItemTemplate Cell(Component ui, int id)
        {
            return ui.GetComponentsInChildren<UIItemTemplate>().FirstOrDefault(i => i.item != null && i.item.id == id);
        }

        // 装备分解界面 (quick mode): two pieces decomposed give the material their rows give; 装备强化界面: the worn sword's
        // random property rises to its cap for the strong row's material, at the cap 已满 takes the price and its button's
        // place (nothing is sent), and the next piece enhances.
        [Fact]
        public void DecomposesAndEnhances()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(DecomposeAndEnhance));
        }

        static void DecomposeAndEnhance()
        {
            using (var run = FromStart())
            {
                var decompose = OpenService<EquipDecomposeUI>("装备分解");
                decompose.quickButton.isOn = true;
                foreach (int id in new[] { 5003, 5006 })
                {
                    Until(() => Cell(decompose.transform.Find("全部"), id) != null);
                    Click(Cell(decompose.transform.Find("全部"), id));
                }
                Click(decompose.decomposeButton);
                Until(() => PlayerManager.mainPlayer.GetResource(305) == 200 + 30 + 200);
                Assert.Equal(430, run.user.equipMaterial);
                Assert.DoesNotContain(run.user.pack, i => i.item_id == 5003 || i.item_id == 5006);
                Click(decompose.transform.Find("关闭"));

                var strong = OpenService<EquipStrongUI>("装备强化");
                var sword = PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand);
                var power = sword.GetRuleByType(EPropertyRuleType.WeaponPhysicalPowerValue);
                Until(() => strong.equipTips.equip == sword);
                // the tip has no previous and next piece to browse
                Assert.False(strong.equipTips.PreviousEquipmentButton.gameObject.activeInHierarchy);
                Assert.False(strong.equipTips.NextEquipmentButton.gameObject.activeInHierarchy);
                while (power.x < 20)
                {
                    int before = power.x;
                    Click(strong.transform.Find("价格/强化"));
                    Until(() => (power = sword.GetRuleByType(EPropertyRuleType.WeaponPhysicalPowerValue)).x > before);
                }
                int material = run.user.equipMaterial;
                Assert.True(material < 430 && (430 - material) % 50 == 0);
                Assert.False(strong.priceGo.activeSelf);
                Assert.True(strong.maxGo.activeSelf);
                Assert.Equal(20, run.server.WornGear(run.user)[0].equipattr.First(a => a.attr.attrid == 5001).attr.value);
                Assert.Equal(material, PlayerManager.mainPlayer.GetResource(305));

                // the helmet enhances next
                var helmet = PlayerManager.mainSoldier.GetEquip(EEquipPart.Head);
                var armour = helmet.GetRuleByType(EPropertyRuleType.ArmorAbs).x;
                Assert.True(armour < 40);
                Click(strong.GetComponentsInChildren<UIItemTemplate>().First(i => i.item == helmet));
                Until(() => strong.equipTips.equip == helmet);
                Click(strong.transform.Find("价格/强化"));
                Until(() => helmet.GetRuleByType(EPropertyRuleType.ArmorAbs).x > armour);
            }
        }
    
        // 装备合成界面: the helmet part, forge (the recipe's material), cooling, clear it for gems, receive:
        // the recipe's pieces come to the bag.
        [Fact]
        public void ForgesAHelmet()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(ForgeAHelmet));
        }

        static void ForgeAHelmet()
        {
            using (var run = FromStart())
            {
                var forge = OpenService<EquipComposeUI>("装备合成");
                Until(() => forge.transform.Find("部位/Head") != null);
                run.Play("click 部位/Neck", "click 部位/Head", "wait 10");
                // one part at a time
                Assert.False(forge.transform.Find("部位/Neck").GetComponent<UnityEngine.UI.Toggle>().isOn);
                Click(forge.transform.Find("锻造/未锻造/锻造"));
                Until(() => PlayerManager.mainPlayer.forge.endtime > GameTime.seconds && forge.composingGo.activeInHierarchy);
                Assert.Equal(100, run.user.equipMaterial);
                Assert.Equal(2, PlayerManager.mainPlayer.forge.equipments.Count);

                long gems = run.user.home.Get((int)AttrType.enmAttrType_Diamonds);
                Start.Host.Run(45, 1f / 30f, null);
                Click(forge.transform.Find("锻造/已锻造/锻造中/加速"));
                Until(() => forge.composedGo.activeInHierarchy);
                Assert.Equal(gems - GameTime.TimeToGem(59), run.user.home.Get((int)AttrType.enmAttrType_Diamonds));

                int before = PlayerManager.mainPlayer.GetEquipCount();
                Click(forge.transform.Find("锻造/已锻造/完成/领取"));
                Until(() => PlayerManager.mainPlayer.GetEquipCount() == before + 2);
                Assert.Equal(0, run.user.forgeEnd);
                Assert.Equal(2, run.user.pack.Count(i => i.item_id == 5004 || i.item_id == 5007));

                // 关闭 takes the screen away; opened again, it stands once.
                Click(forge.transform.Find("关闭"));
                Assert.Null(UIManager.Find("装备合成界面"));
                Assert.Null(Shown<EquipComposeUI>());
                OpenService<EquipComposeUI>("装备合成");
                Assert.Single(UnityEngine.Object.FindObjectsOfType<EquipComposeUI>());
            }
        }
    
        // 装备商人界面: the list; a helmet made for its price and received into the bag after its time; the list
        // refreshed for the equipshop_refresh row's material; the steel sword, short of material, made after 秒钻界面's sure.
        [Fact]
        public void MerchantMakesAHelmet()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(MakeAHelmet));
        }

        static void MakeAHelmet()
        {
            using (var run = FromStart())
            {
                var shop = OpenService<EquipShopUI>("装备商人");
                Func<int, EquipShopItem> item = id => shop.scrollRoot.GetComponentsInChildren<EquipShopItem>().FirstOrDefault(i => i.playerEquip != null && i.playerEquip.id == id);
                Until(() => item(5004) != null);
                Click(item(5004));
                Click(shop.tipsUI.transform.Find("可制作/制作"));
                Until(() => run.user.equipShops[0].producing != null && item(5004) == null);
                Assert.Equal(170, run.user.equipMaterial);

                Start.Host.Run(180, 1f / 30f, () => shop.craftDoneRoot.activeInHierarchy);
                int helmets = PlayerManager.mainPlayer.GetEquipmentsByPart(EEquipPart.Head).Count;
                Click(shop.craftDoneRoot.transform.Find("领取"));
                Until(() => PlayerManager.mainPlayer.GetEquipmentsByPart(EEquipPart.Head).Count == helmets + 1);
                Assert.Null(run.user.equipShops[0].producing);

                Click(shop.actionBtn.transform);
                Until(() => item(5007) != null);
                Assert.Equal(150, PlayerManager.mainPlayer.GetResource(305));

                Click(item(5002));
                Click(shop.tipsUI.transform.Find("可制作/制作"));
                run.Play("wait-for 秒钻界面/sure", "click 秒钻界面/sure");
                Until(() => run.user.equipShops[0].producing != null);
                Assert.Equal(0, run.user.equipMaterial);
                Assert.Equal(50 - GameServer.Server.GemsFor(305, 50), run.user.home.Get((int)AttrType.enmAttrType_Diamonds));
            }
        }
    
        // 时装界面: buy the knight's panoply for gems (billing stays unpaid), wear it, take it off; the dragon's is
        // refused for gems.
        [Fact]
        public void WardrobeBuysAndWearsAPanoply()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(BuyAndWearAPanoply));
        }

        static void BuyAndWearAPanoply()
        {
            using (var run = FromStart())
            {
                var wardrobe = OpenService<PanoplyUI>("时装");
                Func<PanoplyItem> knight = () => wardrobe.panoplysRoot.GetComponentsInChildren<PanoplyItem>().FirstOrDefault(i => i.image.sprite != null && i.image.sprite.name == "时装_骑士");
                Until(() => knight() != null);
                long gems = run.user.home.Get((int)AttrType.enmAttrType_Diamonds);
                Click(knight());
                Until(() => Shown<PanoplyTipUI>() != null);
                Click(Shown<PanoplyTipUI>().buyBtn.transform);
                Until(() => PlayerManager.HasPanoply(5001));
                Assert.Equal(gems - 20, run.user.home.Get((int)AttrType.enmAttrType_Diamonds));
                Assert.Equal(gems - 20, PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").value);

                Click(knight());
                Until(() => Shown<PanoplyTipUI>() != null);
                Click(Shown<PanoplyTipUI>().unEquipedRoot.transform.Find("穿上"));
                Until(() => PlayerManager.IsPanoplyEquiped(5001) && wardrobe.wearOnStateObj.activeSelf);
                Assert.Equal(new[] { 5001 }, run.user.wornPanoplies);
                Assert.True(run.user.showPanoply && PlayerManager.usePanoply);

                Click(knight());
                Until(() => Shown<PanoplyTipUI>() != null);
                Click(Shown<PanoplyTipUI>().equipedRoot.transform.Find("脱下"));
                Until(() => !PlayerManager.IsPanoplyEquiped(5001));
                Assert.Empty(run.user.wornPanoplies);

                // the dragon's 500 gems are more than are left: refused, nothing paid
                Click(wardrobe.panoplysRoot.GetComponentsInChildren<PanoplyItem>().First(i => i.image.sprite != null && i.image.sprite.name == "时装_龙王"));
                Until(() => Shown<PanoplyTipUI>() != null);
                Click(Shown<PanoplyTipUI>().buyBtn.transform);
                Start.Host.Run(15, 1f / 30f, null);
                Assert.False(PlayerManager.HasPanoply(5002));
                Assert.Equal(gems - 20, run.user.home.Get((int)AttrType.enmAttrType_Diamonds));
                Click(wardrobe.transform.Find("关闭"));
                Until(() => Shown<PanoplyUI>() == null);
            }
        }
    
        // The bag tab: the iron's tip sells one (the server keeps two); the strong room tab shows the
        // equipment material in the safe store.
        [Fact]
        public void BagSellsAndStrongRoomShows()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(SellAndShow));
        }

        static void SellAndShow()
        {
            using (var run = FromStart())
            {
                run.Play("click top/character", "wait-for 装备/栏位/武器");
                Click(Shown<CharacterUI>().transform.Find("页签/背包"));
                Until(() => Shown<BagUI>() != null && Cell(Shown<BagUI>().grid, 5301) != null);
                var bag = Shown<BagUI>();
                Click(Cell(bag.grid, 5301));
                Click(bag.itemTipUI.transform.Find("出售"));
                Until(() => run.user.pack.First(i => i.item_id == 5301).count == 2);
                Until(() => PlayerManager.mainPlayer.GetItemCount(5301) == 2);

                Click(Shown<CharacterUI>().transform.Find("页签/保险库"));
                Until(() => Shown<StrongRoomUI>() != null);
                Assert.Contains(Shown<StrongRoomUI>().GetComponentsInChildren<ResourceItem>(), r => r.resourceValue.text.Contains(run.user.equipMaterial.ToString()));
            }
        }

        // 仓库界面: the hero reaches the storekeeper (soldier 4004 in home scene 1), whose bubble opens the bag on a
        // frame of its own, listing the server's bag (the 全部 tab: equipment and statues, not the rune 5201).
        [Fact]
        public void StorekeeperShowsTheBag()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(Storekeeper));
        }

        static void Storekeeper()
        {
            using (var run = FromStart())
            {
                var npc = UnityEngine.Object.FindObjectsOfType<PlanetSoldier>().First(s => s.id == 4004);
                run.Play("wait 10", "tap soldiers/" + npc.name, "wait-for 仓库界面");
                var pack = run.user.pack.Where(i => i.item_id != 5201).Select(i => i.unique_id).OrderBy(u => u);
                Until(() => Shown<BagUI>() != null && Shown<BagUI>().grid.GetComponentsInChildren<UIItemTemplate>().Length == pack.Count());
                Assert.Equal(pack, Shown<BagUI>().grid.GetComponentsInChildren<UIItemTemplate>().Select(i => i.item.guid).OrderBy(u => u));
                run.Play("click 仓库界面/关闭", "wait 20");
                Assert.Null(Shown<BagUI>());
            }
        }

        // 装备增强界面 (the furnace's menu): a piece put in the furnace leaves the server's bag and its material waits
        // to be collected; the compose tab's weapon drawing makes a sword from two iron and 100 of the equipment material,
        // after which one iron is left; the leather drawing makes its helmets from the equipment material.
        [Fact]
        public void FurnaceDecomposesAndComposes()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(DecomposeAndCompose));
        }

        static void DecomposeAndCompose()
        {
            using (var run = FromStart())
            {
                var furnace = PlayerManager.mainPlayer.furnace;
                var decompose = OpenService<DecomposeUI>("熔炉", 16);
                decompose.quickButton.isOn = true;
                Until(() => Cell(decompose.grid, 5003) != null);
                Click(Cell(decompose.grid, 5003));
                Until(() => furnace.materialList.Count == 1);
                Assert.Equal(30, furnace.materialList[0].value);
                Assert.Equal(230, run.user.equipMaterial);
                Assert.DoesNotContain(run.user.pack, i => i.item_id == 5003);
                Assert.Equal(5003, furnace.readyDecomposeList.Single().id);
                var bubble = UnityEngine.Object.FindObjectOfType<PlanetSoldierBubbleFurnace>();
                Assert.True(bubble.available);
                Click(decompose.transform.Find("右/收取"));
                Assert.Empty(furnace.materialList);
                Assert.False(bubble.available);

                Click(decompose.transform.parent.Find("页签/合成页"));
                var compose = Shown<ComposeUI>();
                int swords = run.user.pack.Count(i => i.item_id == 5001);
                compose.drawings[(int)EEquipPart.Hand].toggle.isOn = true;
                Assert.Equal("3/2", compose.costCount[0].text);
                Click(compose.composeButton);
                Until(() => run.user.pack.Count(i => i.item_id == 5001) == swords + 1 && PlayerManager.mainPlayer.GetItemCount(5301) == 1);
                // collected, the drawing is chosen again: one iron is short
                Until(() => compose.getButton.gameObject.activeSelf);
                Click(compose.getButton);
                Assert.Equal("<color=#FF280A>1</color>/2", compose.costCount[0].text);

                // The leather drawing costs the equipment material: its two helmets come, the first shown to collect.
                compose.drawings[(int)EEquipPart.Head].toggle.isOn = true;
                Assert.Equal("130/100", compose.costCount[0].text);
                Assert.Equal(ME.Localization.StringProvider.LoadString("equip", "合成描述", "5001"), compose.composeTips.text);
                int helmets = run.user.pack.Count(i => i.item_id == 5004 || i.item_id == 5007);
                Click(compose.composeButton);
                Until(() => compose.getButton.gameObject.activeSelf);
                Assert.Equal(helmets + 2, run.user.pack.Count(i => i.item_id == 5004 || i.item_id == 5007));
                Assert.Equal(30, run.user.equipMaterial);

                // Reopened, no drawing is chosen: a sword from elsewhere is no result, and a drawing can be chosen.
                Click(decompose.transform.parent.Find("页签/熔炼页"));
                Click(decompose.transform.parent.Find("页签/合成页"));
                run.server.Push(run.user, run.server.AddToPack(run.user, 5001, 1));
                run.Play("wait 20");
                compose.drawings[(int)EEquipPart.Hand].toggle.isOn = true;
                Assert.True(compose.composeButton.gameObject.activeSelf);
            }
        }
    }
}
