using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// 道具商店材料信息组件
    /// </summary>
    public class EquipShopCostResource : MonoBehaviour
    {
        #region 字段
        /// <summary>
        /// 消耗材料数量
        /// </summary>
        public Text costResourceText;

        /// <summary>
        /// 消耗材料图标
        /// </summary>
        public Image costResourceImage;
        #endregion

        #region 方法
        /// <summary>
        /// 设置材料信息
        /// </summary>
        /// <param name="id">材料ID</param>
        /// <param name="num">数量</param>
        public void SetResourceInfo(int id, int num)
        {
            costResourceText.text = num.ToString();
            // The id is not used; the icon is always cleared.
            costResourceImage.sprite = null;
        }
        #endregion
    }
}
