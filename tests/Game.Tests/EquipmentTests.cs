using System;
using System.Linq;
using ME;
using ME.Entity;
using ME.UI;
using pelvavio;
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
            Start.Host.Run(300, 1f / 30f, done);
            Assert.True(done());
        }

        // 角色信息界面: the weapon slot's bag, the better sword's tip, wear it: the slot, the attack and the
        // server's worn gear change.
        [Fact]
        public void CharacterPanelWearsAnEquipment()
        {
            GameRun.Fresh(typeof(EquipmentTests), nameof(WearsAnEquipment));
        }

        static void WearsAnEquipment()
        {
            using (var run = FromStart())
            {
                UIManager.LoadProxy("角色信息界面");
                Until(() => Shown<EquipmentUI>() != null);
                var ui = Shown<EquipmentUI>();
                string attack = ui.attactText.text;
                Assert.Equal(5001, PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand).id);

                Click(ui.slots.First(s => s.equipPartType == EEquipPart.Hand));
                Click(ui.bag.GetComponentsInChildren<UIItemTemplate>().First(i => i.item != null && i.item.id == 5002));
                Until(() => Tip(5002) != null);
                Click(Tip(5002).equipbutton);
                Until(() => run.server.WornGear(run.user).Any(e => e.item_id == 5002));

                Assert.Equal(5002, PlayerManager.mainSoldier.GetEquip(EEquipPart.Hand).id);
                Assert.NotEqual(attack, ui.attactText.text);
            }
        }
    }
}
