/*
 * Displays one equipment-shop entry: an item template, one material widget per cost up to
 * materials.Count, and lock, selection and cost icons. SetEquipShopItem stores the equipment,
 * costs and time, which the read-only properties expose, and refreshes the widgets. OnClickItem
 * passes the entry itself to clickItemHandler subscribers.
 */
using System.Collections.Generic;
using ME.Entity;
using pelvavio;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// 装备商店道具组件
    /// </summary>
    public class EquipShopItem : MonoBehaviour
    {
        #region 参数
        /// <summary>
        /// 装备模版
        /// </summary>
        public UIItemTemplate equipmennt;

        /// <summary>
        /// 所有需要的精炼材料
        /// </summary>
        public List<MaterialItem> materials;

        /// <summary>
        /// 锁定图标
        /// </summary>
        public GameObject lockedObj;

        /// <summary>
        /// 选择状态
        /// </summary>
        public GameObject selectedObj;

        /// <summary>
        /// 成本时间图标
        /// </summary>
        public GameObject costLabelObj;

        /// <summary>
        /// 已知图标
        /// </summary>
        public GameObject knownObj;

        /// <summary>
        /// 未知图标
        /// </summary>
        public GameObject unknownObj;
        #endregion

        #region 委托
        /// <summary>
        /// 点击按钮
        /// </summary>
        public event System.Action<EquipShopItem> clickItemHandler = null;
        #endregion

        #region 私有参数
        /// <summary>
        /// 玩家装备
        /// </summary>
        private PlayerEquip _playerEquip;

        /// <summary>
        /// 所有材料ID和数量
        /// </summary>
        private List<ClientKeyValue> _costs;
        #endregion

        #region 属性
        /// <summary>
        /// 装备
        /// </summary>
        public PlayerEquip playerEquip
        {
            get { return _playerEquip; }
        }

        /// <summary>
        /// 锻造装备需要的时间
        /// </summary>
        public int costTime
        {
            get;
            // Set only here or in subclasses, through SetEquipShopItem.
            protected set;
        }

        /// <summary>
        /// 所有材料ID和数量
        /// </summary>
        public List<ClientKeyValue> costs
        {
            get { return _costs; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="equip">装备</param>
        /// <param name="costs">需要材料</param>
        /// <param name="time">锻造时间</param>
        public void SetEquipShopItem(PlayerEquip equip, List<ClientKeyValue> costs, int time)
        {
            // costs must be non-null whenever equip is non-null, because it is indexed below. With
            // a null equip, costs is stored but never read.
            bool isEmpty = equip == null;
            costTime = time;
            _playerEquip = equip;
            _costs = costs;
            if (_playerEquip != null)
            {
                // isEmpty is false inside this branch, so the template is shown and the lock icon
                // hidden. The null branch leaves the lock icon as it was.
                if (!isEmpty)
                {
                    equipmennt.gameObject.SetActive(true);
                    equipmennt.SetItem(equip);
                    equipmennt.SetProfessionImage();
                }
                lockedObj.gameObject.SetActive(isEmpty);

                // Shows one widget per cost entry in order and hides the rest. With four widgets
                // and two costs, widgets 0 and 1 show costs[0] and costs[1], and widgets 2 and 3
                // are hidden. Costs beyond the widget count are not shown.
                int icount = materials.Count;
                for (int i = 0; i < icount; i++)
                {
                    if (costs.Count <= i)
                    {
                        materials[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        materials[i].gameObject.SetActive(true);
                        materials[i].SetNeedMaterialInfo((int)costs[i].key, (int)costs[i].value, false);
                    }
                }
                costLabelObj.SetActive(true);
            }
            else
            {
                // With no equipment, the template, every material widget and the cost label are
                // hidden.
                equipmennt.gameObject.SetActive(false);
                int icount = materials.Count;
                for (int i = 0; i < icount; i++)
                {
                    materials[i].gameObject.SetActive(false);
                }
                costLabelObj.SetActive(false);
            }
        }

        /// <summary>
        /// 设置是否选定该条目
        /// </summary>
        public void SetSelectedState(bool selected)
        {
            selectedObj.gameObject.SetActive(selected);
        }

        /// <summary>
        /// 点击装备按钮
        /// </summary>
        public void OnClickItem()
        {
            // Passes this entry so a listener can read its playerEquip, costs and costTime.
            if (clickItemHandler != null)
            {
                clickItemHandler(this);
            }
        }
        #endregion
    }
}
