/*
 * A frame that lets the player choose between PVE and PVP and, on opening, flags missing
 * equipment, unassigned skills and an empty soldier queue. Choosing PVE hides this frame instead
 * of closing it, and a UIManager close event carrying the PVE frame's name shows it again.
 * Choosing PVP checks the hero level and any active shield before starting a skirmish, and a
 * successful start destroys this frame through Close.
 */
#region

using System;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using pelvavio;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ME.UI
{
    public class BattleSelectUI : Frame
    {
        public GameObject equipGo;
        public GameObject skillGo;
        public GameObject soldierGo;
        public Text pvpCostText;

        protected override void Awake()
        {
            base.Awake();
            // Registered here and removed in OnDestroy, so the listener lives exactly as long as
            // the frame.
            UIManager.RegisterEvt("OnClose", OnUIClose);
            
            ShowWarnings();
            var player_main = PlayerManager.mainPlayer;
            int skonch = player_main.GetInteger("蛇兰");
            // The cost text turns red when the counter read under that key is zero or below.
            if (skonch <= 0)
            {
                pvpCostText.color = new Color32(255, 40, 10, 255);
            }
            else
            {
                pvpCostText.color = Color.white;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            UIManager.UnregisterEvt("OnClose", OnUIClose);
        }

        private void ShowWarnings()
        {
            var profession = PlayerManager.mainPlayer.profession;

            // Each warning object is turned off first and turned on only when its check finds
            // something.
            equipGo.SetActive(false);
            // Walks the EEquipPart values from Head to Accessory in enum order, skipping Glove and
            // Boot. The warning shows if any such slot is empty on the current profession while
            // the player owns an item for that part and class.
            for (EEquipPart part = EEquipPart.Head; part <= EEquipPart.Accessory; part++)
            {
                if (part == EEquipPart.Glove || part == EEquipPart.Boot) continue;

                if (profession.GetEquipByPart(part) == null && PlayerManager.mainPlayer.GetEquipByPartAndClazz(part, PlayerManager.mainPlayer.professionType) != null)
                {
                    equipGo.SetActive(true);
                    break;
                }
            }

            skillGo.SetActive(false);
            List<int> skillIdList = new List<int>();
            // Collects the ids of assigned skill slots; -1 marks an empty slot, and null slots are
            // skipped.
            for (int i = 0, imax = profession.SpellCount; i < imax; ++i)
            {
                var skillSlot = profession.GetSpellSlot(i);
                if (skillSlot == null) continue;
                int id = skillSlot.id;
                if (id != -1)
                {
                    skillIdList.Add(id);
                }
            }
            // Looks for a learnable skill only when some slot is empty or null. At the first -1
            // slot, any spell of the class whose reqLevel the player has reached and which is not
            // already assigned shows the warning. The callback returns false after that match and
            // true otherwise.
            if (skillIdList.Count < profession.SpellCount)
            {
                for (int i = 0, imax = profession.SpellCount; i < imax; ++i)
                {
                    var skillSlot = profession.GetSpellSlot(i);
                    if (skillSlot == null) continue;

                    if (skillSlot.id == -1)
                    {
                        GameData.ForEachSpell(PlayerManager.mainPlayer.professionType, (skilldata) =>
                        {
                            if (PlayerManager.mainPlayer.level >= skilldata.reqLevel && !skillIdList.Contains(skilldata.id))
                            {
                                skillGo.SetActive(true);
                                return false;
                            }
                            return true;
                        });
                        break;
                    }
                }
            }

            // The soldier warning shows only when the player has at least one Capsule soldier and
            // queue slots 0 to 2 all hold a count of 0. For example, 2 capsules with an empty
            // queue show it, while a slot with count 1 hides it.
            soldierGo.SetActive(true);
            int curCount = PlayerManager.mainPlayer.GetSoldierCountByKind(ESoldierKind.Capsule);
            if (curCount == 0)
            {
                soldierGo.SetActive(false);
            }
            else
            {
                PlayerQueue playerQueue = PlayerManager.mainPlayer.queue;
                for (int i = 0; i < 3; ++i)
                {
                    PlayerQueueSlot slot = playerQueue.GetQueueSlot(i);
                    if (slot.count != 0)
                    {
                        soldierGo.SetActive(false);
                        break;
                    }
                }
            }
        }

        private void OnUIClose(object name, object frame)
        {
            var uiname = name as string;
            // Reshows this frame when the PVE frame that CloseSelf hid it for is closed.
            if (uiname == "PVE界面")
            {
                gameObject.SetActive(true);
            }
        }

        public void OnPVEButton()
        {
            var frame = UIManager.LoadProxy("PVE界面");
            // The handler runs at once if the PVE frame's asset already exists, or later through
            // AssetInstanced.
            if (frame.isInstanced)
            {
                CloseSelf(frame, EventArgs.Empty);
            }
            else
            {
                frame.AssetInstanced += CloseSelf;
            }
        }

        public void OnPVPButton()
        {
            int lv = GameData.GetIntPref(ESystemType.PVPSystem.ToString());
            // The required level comes from a pref keyed by the PVP system's enum name.
            if (PlayerManager.mainSoldier.level < lv)
            {
                Messages.Show(string.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), lv));
            }
            else
            {
                // The stored shield end time minus the current time. For example, 1000 against 940
                // leaves 60 seconds, which sends the player through the confirm dialog before the
                // battle.
                int leftTime = PlayerManager.mainPlayer.GetInteger("保护盾") - GameTime.seconds;
                if (leftTime > 0)
                {
                    var frame = UIManager.LoadProxy("二级确认界面");
                    if (frame.isInstanced)
                    {
                        SetTwoConfirmUIInfo(frame, EventArgs.Empty);
                    }
                    else
                    {
                        frame.AssetInstanced += SetTwoConfirmUIInfo;
                    }
                    return;
                }
                GotoBattle(null, null);
            }

        }

        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            // Returns with a message when the player's limit under key 304 is below 1, before
            // looking at the dialog.
            if (PlayerManager.mainPlayer.GetResourceToplimit(304) < 1)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }
            UIProxy frame = ob as UIProxy;
            if (frame == null)
                return;
            RichUI ui = frame.gameObject.GetComponentInChildren<RichUI>();
            if (ui != null)
            {
                // The source list is a field reused across calls, so it is cleared before its
                // single entry is added.
                source.Clear();
                source.Add(new ClientKeyValue() { key = 304, value = 1 });
                ui.SetLackSourceInfo(source);
            }
        }

        List<ClientKeyValue> source = new List<ClientKeyValue>();

        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            UIProxy frame = sender as UIProxy;
            if (frame == null)
                return;
            TwoConfirmUI ui = frame.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (ui != null)
            {
                ui._title = StringProvider.LoadString("ui", "PVE", "@保护盾减少提示");
                ui.ConfirmHandle += GotoBattle;
            }
        }

        private void GotoBattle(object sender, EventArgs e)
        {
            // The frame closes only when StartSkirmish reports success; otherwise an error is
            // shown and the frame stays open.
            if (GameStory.StartSkirmish())
            {
                Close();
            }
            else
            {
                Messages.ShowError(Strings.Error("NO_SNORCH"));
            }
        }

        private void CloseSelf(object sender, EventArgs e)
        {
            UIProxy frame = sender as UIProxy;
            if (frame == null)
                return;
            PveUI ui = frame.gameObject.GetComponentInChildren<PveUI>();
            if (ui != null)
            {
                ui.Init();
            }
            // The frame is only hidden, not destroyed, so OnUIClose can bring it back.
            gameObject.SetActive(false);
        }

        public override void Close()
        {
            base.Close();

            // When a UIProxy hosts this frame, the whole proxy object is destroyed; otherwise only
            // this object is.
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                DestroyImmediate(proxy.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }
    }
}
