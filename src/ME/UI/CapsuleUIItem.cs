/*
 * One selectable cell in the capsule grid. It shows a monster as owned, with level, max marker and
 * either an upgrade arrow or its price, or as locked with its unlock requirement, and it forwards
 * clicks to clickHandler. For owned monsters SetData subscribes to the monster's Changed event,
 * the player's "AddItem" notification and the "原质数量" value change; OnDestroy removes the same
 * three under the same monster != null test. ShowInfo opens the soldier info panel for this
 * monster.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Entity;

namespace ME.UI
{
    /// <summary>
    /// 胶囊机item
    /// </summary>
    public class CapsuleUIItem : MonoBehaviour
    {
        public Image qualityImage;

        public Image iconImage;

        public Image lockImage;

        public Text lockText;

        public Image levelBackgroundImage;

        public Text levelText;

        public GameObject levelMaxGo;

        public Image costBackgroundImage;

        public Image costResourceImage;

        public Text costText;

        public Button button;

        public Image upgradeImage;

        /// <summary>
        /// Stays null if SetData is called with null data, since SetData returns before assigning.
        /// </summary>
        public SoldierData data { get; private set; }

        public PlayerMonster monster { get; private set; }

        public event Action<CapsuleUIItem> clickHandler;

        public void SetData(SoldierData data, PlayerMonster monster)
        {
            if (data == null)
            {
                return;
            }

            name = "小兵Item" + data.id;

            this.data = data;
            this.monster = monster;

            iconImage.sprite = AtlasFinder.LoadSprite(data.icon);

            if (monster != null)
            {
                iconImage.color = Color.white;
                qualityImage.color = Color.white;
                lockImage.gameObject.SetActive(false);
                levelBackgroundImage.gameObject.SetActive(true);
                levelText.text = UIUtils.FormatLevel(monster.level + 1);
                levelMaxGo.SetActive(monster.level == monster.data.GetMaxLevel());
                // A cell with an upgradeImage shows the upgrade arrow; one without shows the
                // monster's current-level price instead.
                if (upgradeImage != null)
                {
                    SetArrawState();
                }
                else
                {
                    costBackgroundImage.gameObject.SetActive(true);
                    costResourceImage.gameObject.SetActive(true);
                    costText.text = monster.levelData.emPrice.ToString();
                }

                monster.Changed += OnLevelChange;
                PlayerManager.mainPlayer.Register0("AddItem", SetArrawState, false);

                // Resource changes reuse OnLevelChange, so the level text and arrow are refreshed
                // whenever the held amount changes.
                PlayerManager.mainPlayer.properties.GetIntegerRef("原质数量").ValueChanged += OnLevelChange;
            }
            else
            {
                iconImage.color = Color.cyan;
                qualityImage.color = Color.cyan;
                lockImage.gameObject.SetActive(true);
                lockText.text = string.Format(Localization.StringProvider.LoadString("ui", "@需要鉴定中心多少级"), data.GetLevelData( 0).needMainLv);
                levelBackgroundImage.gameObject.SetActive(false);
                levelText.text = string.Empty;
                levelMaxGo.SetActive(false);
                costBackgroundImage.gameObject.SetActive(false);
                costResourceImage.gameObject.SetActive(false);
                costText.text = string.Empty;
                if (upgradeImage != null)
                {
                    upgradeImage.gameObject.SetActive(false);
                }
            }
        }

        void OnDestroy()
        {
            if (monster != null)
            {
                monster.Changed -= OnLevelChange;

                PlayerManager.mainPlayer.Unregister0("AddItem", SetArrawState);

                PlayerManager.mainPlayer.properties.GetIntegerRef("原质数量").ValueChanged -= OnLevelChange;
            }
        }

        /// <summary>
        /// Colors the price red when it exceeds what would be left after the queue, as with price
        /// 30 and 20 left; locked cells are skipped.
        /// </summary>
        public void SetLeftResource(int leftResource)
        {
            if (monster == null)
            {
                return;
            }

            costText.color = (monster.levelData.emPrice > leftResource) ? Color.red : Color.white;
        }

        /// <summary>
        /// Raises clickHandler with this cell; CapsuleUI.Init subscribes OnClickItem to it.
        /// </summary>
        public void ClickItem()
        {
            if (clickHandler != null)
            {
                clickHandler(this);
            }
        }

        private void OnLevelChange(System.Object ob, EventArgs ar)
        {
            // Also runs on every change of "原质数量", not only on level changes.
            levelText.text = UIUtils.FormatLevel(monster.level + 1);
            levelMaxGo.SetActive(monster.level == monster.data.GetMaxLevel());
            if (upgradeImage != null)
            {
                SetArrawState();
            }
        }

        /// <summary>
        /// The arrow sprite depends on IsUpgradeable; at max level the image is hidden.
        /// </summary>
        private void SetArrawState()
        {
            if (upgradeImage == null)
            {
                return;
            }

            if (monster.level == monster.data.GetMaxLevel())
            {
                upgradeImage.gameObject.SetActive(false);
            }

            string arrow = monster.IsUpgradeable() ? "升级箭头_1" : "升级箭头_2";
            upgradeImage.sprite = AtlasFinder.LoadSprite(arrow);
        }

        /// <summary>
        /// 显示钢炮信息
        /// </summary>
        public void ShowInfo()
        {
            // The info panel may already be loaded; if so it is filled immediately, otherwise once
            // its AssetInstanced event fires.
            var proxy = UIManager.LoadProxy("小兵信息界面");
            if(proxy.isInstanced)
            {
                OnInstanced(proxy, EventArgs.Empty);
            }
            else
            {
                proxy.AssetInstanced += OnInstanced;
            }
        }

        private void OnInstanced(object sender, EventArgs args)
        {
            var proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var ctrl = proxy.GetComponentInChildren<SoldierInfoUI>();
            if (ctrl != null)
            {
                // Unowned monsters are shown at level 0.
                ctrl.SetData(data, monster != null ? monster.level : 0);
            }
        }
    }
}
