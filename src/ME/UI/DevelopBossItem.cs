/*
 * Displays one boss as a selectable icon with its level. Clicks are reported through clickHandle
 * with the item itself as sender, and SetSelectGoActive toggles its selection marker.
 */
using System;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class DevelopBossItem : MonoBehaviour
    {
        public EventHandler clickHandle;
        public Image bossIcon;
        public Text bossLevel;
        public GameObject selectGo;
        public GameObject levelupGo;

        public int bossId { get; set; }
        public PlayerBoss boss { get; set; }

        public void SetBossInfo(int bossId)
        {
            this.bossId = bossId;
            var bossData = GameData.LoadSoldierData(bossId);
            if (bossData == null)
            {
                return;
            }

            this.bossIcon.sprite = AtlasFinder.LoadSprite(bossData.icon);
            // Only LegendaryLeader bosses use a level from the roster, and one missing from the
            // roster is tinted and shown as level 1. Other kinds show the player's level and keep
            // a white icon.
            if (bossData.cat == ESoldierCat.LegendaryLeader)
            {
                boss = PlayerManager.mainPlayer.roster.GetBoss(bossId);
                var level = 1;
                if (boss == null)
                {
                    // This tint marks a boss the player does not own.
                    this.bossIcon.color = new Color32(30, 255, 255, 255);
                }
                else
                {
                    this.bossIcon.color = Color.white;
                    level = boss.level;
                }
                this.bossLevel.text = level.ToString();
            }
            else
            {
                this.bossIcon.color = Color.white;
                this.bossLevel.text = PlayerManager.mainPlayer.level.ToString();
            }
        }

        public void ClickItem()
        {
            if (clickHandle != null)
            {
                // Passes null rather than EventArgs.Empty as the event data.
                this.clickHandle(this, null);
            }
        }

        public void SetSelectGoActive(bool isactive)
        {
            this.selectGo.SetActive(isactive);
        }
    }
}
