/*
 * Renders one reusable entry of the boss task list. SetBossInfo looks up the task and its boss and
 * resets the entry's look, then dims it if the player lacks the boss and marks it if that boss is
 * on defense. It turns on a position tween only when every cost of the task is affordable. Clicks
 * are passed on through clickHandler with the item itself as sender.
 */
using System;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class BossTaskItem : MonoBehaviour
    {
        /// <summary>
        /// OnClickItem invokes this with this item as sender, so a listener can cast the sender
        /// back and read taskId.
        /// </summary>
        public EventHandler clickHandler;
        public Color unOpenColor;
        public float unOpenAlpha;
        public Image iconImage;
        public Text nameText;
        public Text levelText;
        public GameObject defentGo;
        public CanvasGroup canvasGroup;
        public UITweener tweenPosition;
        public RectTransform posTransform;

        public uint taskId { get; set; }

        public void SetBossInfo(uint taskId)
        {
            this.taskId = taskId;

            var taskData = GameData.LoadBossTaskData((int) taskId);
            if (taskData == null)
            {
                return;
            }

            var data = GameData.LoadSoldierData(taskData.boss);

            if (data != null)
            {
                this.iconImage.sprite = AtlasFinder.LoadSprite(data.icon);
            }

            // Items are reused across pages, so each call first restores the default look: marker
            // hidden, full alpha, tween off, width 0. Without this, a previous task's dimming,
            // marker or tween would carry over.
            this.defentGo.SetActive(false);
            this.canvasGroup.alpha = 1f;
            this.tweenPosition.enabled = false;
            this.posTransform.sizeDelta = new Vector2(0f, 50f);

            this.nameText.color = Color.white;

            var roster = PlayerManager.mainPlayer.roster;
            var boss = roster.GetBoss(taskData.boss);
            if (boss == null)
            {
                this.nameText.color = this.unOpenColor;
                this.canvasGroup.alpha = this.unOpenAlpha;
                this.levelText.text = string.Empty;
                this.nameText.text = Strings.GetSoldierVars(taskData.boss, "text");
            }
            else
            {
                this.levelText.text = boss.level.ToString();
                this.nameText.text = Strings.GetSoldierVars(taskData.boss, "text");
                if (roster.IsBossOnDefend(taskData.boss))
                {
                    this.defentGo.SetActive(true);
                    // Widens the layout by 50 units to make room for the defend marker; the
                    // default width set above is 0.
                    this.posTransform.sizeDelta = new Vector2(50f, 50f);

                }
            }


            // An empty cost dictionary leaves isEnough true, so the tween runs. The loop checks
            // every entry and does not stop at the first shortfall.
            bool isEnough = true;
            foreach (var p in taskData.costDic)
            {
                int myResource = PlayerManager.mainPlayer.GetResource(p.Key);
                if (myResource < p.Value)
                {
                    isEnough = false;
                }
            }

           this.tweenPosition.enabled = isEnough;

        }

        public void OnClickItem()
        {
            if (this.clickHandler != null)
            {
                this.clickHandler(this, EventArgs.Empty);
            }
        }

    }
}
