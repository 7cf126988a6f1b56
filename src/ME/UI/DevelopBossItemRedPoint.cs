/*
 * Drives the red dot on a boss list item. The dot shows when the player does not own the boss, the
 * boss has not already been saved as unlockable, and the player holds enough of every level-0
 * upgrade material. Awake subscribes to the item's click, the player's resource changes and the UI
 * "OnClose" event, and OnDestroy unsubscribes them. Start requests the first refresh. Closing the
 * UI while the dot shows saves the boss as unlockable, which keeps the dot off on later checks.
 */
using UnityEngine;
using ME.Entity;

namespace ME.UI
{
    /// <summary>
    /// Boss条目小红点控制类
    /// </summary>    
    [RequireComponent(typeof(DevelopBossItem))]
    public class DevelopBossItemRedPoint : UIRedPoint
    {
        private int bossID;
        private DevelopBossItem _item;

        private void Awake()
        {
            _item = gameObject.GetComponent<DevelopBossItem>();
            // _item must be fetched first because RegisterEvents subscribes to its click event;
            // RequireComponent ensures the component is present.
            RegisterEvents();
        }

        private void OnDestroy()
        {
            UnRegisterEvents();
        }

        private void Start()
        {
            RefreshRedPoint();
        }

        /// <summary>
        /// 初始化小红点
        /// </summary>
        public void InitRedPoint(int bossID)
        {
            // bossID is set before Init so the state check looks at this boss.
            this.bossID = bossID;
            Init();
        }

        #region Event handle
        private void RegisterEvents()
        {
            _item.clickHandle += HandleOnBossItemClick;
            PlayerManager.mainPlayer.ResourceChanged += HandleOnResourceChanged;
            UIManager.RegisterEvt("OnClose", SaveRedPoint, false);
        }

        private void UnRegisterEvents()
        {
            _item.clickHandle -= HandleOnBossItemClick;
            PlayerManager.mainPlayer.ResourceChanged -= HandleOnResourceChanged;
            UIManager.UnregisterEvt("OnClose", SaveRedPoint);
        }

        protected override void UpdateRedPointState()
        {
            PlayerBoss playerBoss = PlayerManager.mainPlayer.roster.GetBoss(bossID);
            // Reset first, so any path that fails a check leaves the dot hidden.
            _showRedPoint = false;
            if (playerBoss == null)
            {
                SoldierData data = GameData.LoadSoldierData(bossID);
                if (data != null)
                {
                    SoldierLevelData levelData = data.GetLevelData(0);
                    if (levelData != null)
                    {
                        if (levelData.upMaterialList != null)
                        {
                            // A boss already stored by SaveRedPoint gets no dot again.
                            bool unlockable = !RedPointUtils.GetUnlockableBoss(bossID);
                            if (unlockable == true)
                            {
                                // The dot ends true only if every material meets its amount,
                                // because the first shortage sets it to false and stops the loop;
                                // an empty list leaves it false. Example: needs {A:10, B:5} with
                                // A=12, B=3 gives true after A, then false at B.
                                foreach (var kv in levelData.upMaterialList)
                                {
                                    int resource = PlayerManager.mainPlayer.GetResource(kv.Key);
                                    if (resource < kv.Value)
                                    {
                                        _showRedPoint = false;
                                        break;
                                    }
                                    else
                                    {
                                        _showRedPoint = true;
                                    }
                                }
                            }                            
                        }
                    }
                }
            }
        }

        private void HandleOnBossItemClick(object sender, System.EventArgs args)
        { 
            this.ClearRedPoint();
            RefreshRedPoint();
        }

        private void HandleOnResourceChanged(int type, int form, int after)
        {
            // Types 4101–4106 are folded into 4100, so these and 4100 itself refresh the dot; any
            // other type is ignored.
            switch (type)
            {
                case 4101:
                case 4102:
                case 4103:
                case 4104:
                case 4105:
                case 4106:
                    type = 4100;
                    break;
            }

            if (type == 4100)
            {
                RefreshRedPoint();
            }
        }

        public void SaveRedPoint()
        {
            if (_showRedPoint)
            {
                RedPointUtils.SetUnlockableBoss(bossID);
            }
        }
        #endregion
    }
}
