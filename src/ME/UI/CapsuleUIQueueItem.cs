/*
 * Shows one queued monster with its icon, level and a count, and passes clicks to whoever
 * subscribes to clickHandler. SetPlayerQueueSlot looks the slot's monster up in the main player's
 * roster and then fills the icon and the count. After that, AddCount and MinusCount step the
 * count, and only an increment replays the tweener. Disabling the object clears the monster and
 * the count.
 */
using System;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class CapsuleUIQueueItem : MonoBehaviour
    {
        public event Action<CapsuleUIQueueItem> clickHandler;

        public PlayerMonster monster { get; private set; }

        public Image iconImage;
        public Text levelText;
        public Text countText;
        public UITweener tweener;

        public int count { get; private set; }

        private void OnDisable()
        {
            monster = null;
            count = 0;
        }

        public void SetPlayerQueueSlot(PlayerQueueSlot slot)
        {
            // An empty slot or a count of zero or less leaves the item untouched. Only SetData
            // activates the game object, so in that case it stays hidden if it was hidden.
            if (slot == null || slot.count<=0)
            {
                return;
            }
            SetData(PlayerManager.mainPlayer.roster.GetMonster(slot.id));
            SetCount(slot.count);
        }

        public void SetData(PlayerMonster monster)
        {
            if (monster == null)
            {
                return;
            }
            this.monster = monster;
            iconImage.sprite = AtlasFinder.LoadSprite(monster.data.icon);
            // The stored level is shifted by one before formatting, so a stored level of 0 is
            // shown as level 1.
            levelText.text = UIUtils.FormatLevel(monster.level+1);
            gameObject.SetActive(true);
        }

        public void SetCount(int count)
        {
            this.count = count;
            countText.text = "x" + count;
        }

        public void AddCount()
        {
            SetCount(count+1);
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
        
        public void MinusCount()
        {
            SetCount(count-1);
        }

        public void ClickItem()
        {
            if (clickHandler != null)
            {
                clickHandler(this);
            }
        }
    }
}
