/*
 * Lists the amounts held in the player's safe room against their limits and slides two halves in
 * and out. Awake caches the rects of the two tweens, refreshes the player's resources and clones
 * one row per resource: two fixed rows, then one per boss type up to value 4106. InitUI snaps the
 * halves to their start positions. OpenUI and CloseUI play the tweens forward or in reverse and
 * call the callback after 0.3 s.
 */
using UnityEngine;
using System.Collections;
using ME.Entity;
using pelvavio;

namespace ME.UI
{
    public class StrongRoomUI : SubUI
    {
        public UguiTweenPosition upAni;               //动画控制
        public UguiTweenPosition downAni;             //动画控制
        public ResourceItem resourceItem;             //实例化模板
        public Transform resourceParent;              //实例化父类
        private RectTransform upTrs;
        private RectTransform downTrs;
        private System.Action moveOut;

        void Awake()
        {
            upTrs = upAni.GetComponent<RectTransform>();
            downTrs = downAni.GetComponent<RectTransform>();
            // Refreshes the player's resources before Init reads them.
            PlayerManager.mainPlayer.UpdataResource();
            Init();
        }

        public override void InitUI()
        {
            upTrs.anchoredPosition3D = new Vector3(0, 331, 0);
            downTrs.anchoredPosition3D = new Vector3(0, -6, 0);
        }

        public override void OpenUI(System.Action moveEnd)
        {
            upAni.PlayForward();        //播放前进动画
            downAni.PlayForward();      //播放前进动画
            // Opening and closing use the same wait, so the callback fires 0.3 s after either
            // tween starts.
            StartCoroutine("_moveEndUI", moveEnd);
        }

        public override void CloseUI(System.Action moveEnd)
        {
            upAni.PlayReverse();        //关闭动画
            downAni.PlayReverse();      //关闭动画
            StartCoroutine("_moveEndUI", moveEnd);
        }

        IEnumerator _moveEndUI(System.Action moveEnd)
        {
            yield return new WaitForSeconds(0.3f);
            moveEnd();
        }

        private void Init()
        {
            ME.Entity.Player player = ME.Entity.PlayerManager.mainPlayer;
            // These two rows read their amounts from the fixed ids 301 and 305 rather than from
            // their type value.
            InstanceItem(AttrType.enmMinValueAssetValue, player.GetSafeResource(301), GameData.GetIntPref("金币安全屋上限"));
            InstanceItem(AttrType.enmAttrType_EquipMater, player.GetSafeResource(305), GameData.GetIntPref("装备材料安全屋上限"));

            // The bound is the number 4106, so every integer value from the first boss type up to
            // it gets a row, all with the same limit.
            for (AttrType type = AttrType.enmAttrType_BossAssetKongJu; (int)type <= 4106; type++)
            {
                InstanceItem(type, player.GetSafeResource((int)type), GameData.GetIntPref("Boss材料类安全屋上限"));
            }
        }

        private void InstanceItem(AttrType type, int value, int max)
        {
            var item = Instantiate<ResourceItem>(resourceItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(resourceParent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Cast to int, the type is the id the row receives.
            item.SetResourceInfo((int)type, value, max);
        }
    }
}
