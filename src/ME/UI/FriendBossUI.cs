/*
 * Shows the boss slots of each unlocked friend planet as icons that follow the planets on screen.
 * Start subscribes to the galaxy switch, builds one parent per planet with one item per boss slot,
 * and then flips the panel open. While the panel is open, a coroutine moves each planet's parent
 * to that planet's current screen position every frame, and closing stops it. Both buttons send
 * the switch to planet 0. When the switch reports ToPlanet, the intro tween plays backwards and
 * the panel closes once it finishes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

using pelvavio.game;
using ME;
using ME.UI;
using ME.Entity;
using ME.Scene;
using ME.Media.Actor;
using ME.Media.Fx;

namespace ME.UI
{
    public class FriendBossUI : Frame
    {
        public UITweener tweener;
        public GameObject allGo;
        public AssignBossItem bossItem;
        public Transform unselectBossParent;
        public Transform planetTransform;
        public Transform planetParent;
        public Vector3[] bossItemPosition;
        public Vector3 nameItemPosition;
        public Transform starNameParent;
        public UguiTweenPosition homeTween;
        public TweenScale titleTween;
        public GameObject newBossRedPoint;

        /// <summary>
        /// Maps a star id to the items for that planet's boss slots; InstanceAllItem fills it once.
        /// </summary>
        private Dictionary<int, List<AssignBossItem>> selectBossItemList = new Dictionary<int, List<AssignBossItem>>();
        private List<AssignBossItem> unselectBossItemList = new List<AssignBossItem>();
        private FriendGalaxySwitch galaxySwitch;
        private Text[] starNameList;
        /// <summary>
        /// Indexed like galaxySwitch.planets. Entry 0 and the entries for skipped planets stay
        /// null, and the position coroutine checks for that.
        /// </summary>
        private Transform[] selectBossParent;
        /// <summary>
        /// Starts false so that the OnToggleValueChange call in Start flips the panel to open.
        /// </summary>
        private bool isopen = false;
        private PlayerRoster playerRoster;
        /// <summary>
        /// Kept so that closing can stop the per-frame position loop.
        /// </summary>
        private Coroutine bossItemPositionCoroutine;

        protected override void Start()
        {
            base.Start();

            // Later steps use galaxySwitch without a check, so a switch must exist for Start to
            // finish.
            galaxySwitch = Controller.friendGalaxySwitch;
            if (galaxySwitch != null)
            {
                galaxySwitch.StateChangeHandler += OnGalaxyStateChange;
            }

            tweener.PlayForward();
            InstanceAllItem();
            OnToggleValueChange();
        }

        protected override void OnDestroy()
        {
            if (galaxySwitch != null)
            { galaxySwitch.StateChangeHandler -= OnGalaxyStateChange; }
        }

        void OnGalaxyStateChange(SwitchBase.EState state, float progress)
        {
            switch (state)
            {
                // Only ToPlanet is handled: the panel animates out, and Close runs when the
                // reversed tween finishes.
                case SwitchBase.EState.ToPlanet:
                    tweener.AddOnFinished(Close);
                    tweener.PlayReverse();
                    break;
            }
        }

        private void InstanceAllItem()
        {
            selectBossParent = new Transform[galaxySwitch.planets.Length];
            starNameList = new Text[galaxySwitch.planets.Length];

            // Index 0 is skipped; it is the planet both buttons return to, and it gets no boss
            // slots.
            for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; ++i)
            {
                //! @是否有星球信息
                StarData starData = GameData.LoadStarDataByColliderName(galaxySwitch.planets[i].name);
                if (starData == null)
                { continue; }

                //! @是否解锁
                FriendStarInfo starInfo = PlayerManager.GetFriendStarInfoByID(starData.id);
                // A zero unlocked flag skips the planet, which leaves its parent entry null.
                if (starInfo.unlocked == 0)
                    continue;

                //! @瞄准的层
                selectBossParent[i] = Instantiate(planetTransform);
                selectBossParent[i].name = planetTransform.name + "_" + i;
                selectBossParent[i].gameObject.SetActive(true);
                selectBossParent[i].SetParent(planetParent);
                selectBossParent[i].localScale = Vector3.one;

                List<AssignBossItem> itemList = new List<AssignBossItem>();
                //! @实例化boss头像
                for (int j = 0, jmax = starInfo.boss.Count; j < jmax; ++j)
                {
                    AssignBossItem item = Instantiate(bossItem);
                    item.gameObject.SetActive(true);
                    item.transform.SetParent(selectBossParent[i]);
                    // Slot j takes the j-th preset offset, so bossItemPosition needs at least as
                    // many entries as the planet has slots.
                    item.transform.localPosition = bossItemPosition[j];
                    item.transform.name = bossItem.name + "_" + j;
                    // The item starts at zero scale until its tween plays forward in
                    // OnToggleValueChange.
                    item.transform.localScale = Vector3.zero;

                    //! @更新boss头像
                    //! @是否是解锁boss格子
                    if (starInfo.boss[j].bossid == 0)
                    { item.SetFriendBossItemState(starData.id, j, -1, false, 0); }
                    else if (starInfo.boss[j].bossid == -1)
                    { item.SetFriendBossItemState(starData.id, j, -1, true, 0); }
                    else
                    { item.SetFriendBossItemState(starData.id, j, starInfo.boss[j].bossid, false, starInfo.boss[j].bosslevel); }
                    itemList.Add(item);
                }

                // Dictionary.Add throws if two planets map to the same star id.
                selectBossItemList.Add(starData.id, itemList);
            }
            // Started without keeping a handle, so it runs until the panel is destroyed.
            StartCoroutine(UpdateNameItemPosition());
        }

        /// <summary>
        /// Builds one template copy under the unselected parent, at zero scale, set up for the
        /// given boss id.
        /// </summary>
        private AssignBossItem InstanceOneUnselectBossItem(int bossId)
        {
            AssignBossItem item = Instantiate(bossItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(unselectBossParent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.zero;

            item.SetUnselectItem(bossId);

            return item;
        }

        public void OnToggleValueChange()
        {
            // Each call flips the state, so this one method both opens and closes the panel.
            isopen = !isopen;
            if (isopen)
            {
                bossItemPositionCoroutine = StartCoroutine(UpdateBossItemPosition());

                foreach (var value in selectBossItemList)
                {
                    for (int i = 0, imax = value.Value.Count; i < imax; ++i)
                    {
                        value.Value[i].tween.PlayForward();

                        AssignBossUIRedPoint point = value.Value[i].GetComponent<AssignBossUIRedPoint>();
                        // Red-point components are optional; any that are present are refreshed
                        // each time the panel opens.
                        if (point != null)
                        { point.RefreshNewSlotRedPoint(null, null); }
                    }
                }

                //! @UI特效
                homeTween.PlayForward();
                titleTween.PlayForward();
            }
            else
            {
                if (bossItemPositionCoroutine != null)
                {
                    StopCoroutine(bossItemPositionCoroutine);
                    bossItemPositionCoroutine = null;
                }

                foreach (var value in selectBossItemList)
                {
                    for (int i = 0, imax = value.Value.Count; i < imax; ++i)
                    {
                        value.Value[i].tween.PlayReverse();
                    }
                }

                //! @UI特效
                homeTween.PlayReverse();
                titleTween.PlayReverse();
            }
            
            // The container is shown only while the panel is open, and the switch's isAssignBoss
            // flag mirrors the same state.
            allGo.SetActive(isopen);
            
            galaxySwitch.isAssignBoss = isopen;
        }

        /// <summary>
        /// Plays the tweens of the unselected items one per frame, so they appear staggered.
        /// </summary>
        private IEnumerator BossItemAppearEffect()
        {
            for (int i = 0, imax = unselectBossItemList.Count; i < imax; ++i)
            {
                unselectBossItemList[i].tween.PlayForward();
                AssignBossUIRedPoint point = unselectBossItemList[i].GetComponent<AssignBossUIRedPoint>();
                if (point != null)
                { point.RefreshNewSlotRedPoint(null, null); }
                // Yielding any value other than Unity's special instructions waits one frame.
                yield return 1;
            }
            yield break;
        }

        private IEnumerator UpdateBossItemPosition()
        {
            while (true)
            {
                // Converts each planet's screen point through the 2D camera. Parents missing for
                // skipped planets are left alone.
                for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; ++i)
                {
                    if (selectBossParent[i] != null)
                        selectBossParent[i].localPosition = GameInstance.cam2d.ScreenToWorldPoint(galaxySwitch.GetPlanetScreenPoint(i));
                }

                yield return 1;
            }
        }

        private IEnumerator UpdateNameItemPosition()
        {
            while(true)
            {
                for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; ++i)
                {
                    if (starNameList[i] != null)
                        starNameList[i].transform.localPosition = GameInstance.cam2d.ScreenToWorldPoint(galaxySwitch.GetPlanetScreenPoint(i)) + nameItemPosition;
                }

                yield return 1;
            }
        }

        public void OnCloseButton()
        {
            // Closing is indirect: the switch moves to planet 0, and OnGalaxyStateChange does the
            // actual close when ToPlanet is reported.
            galaxySwitch.ToPlanet(galaxySwitch.planets[0].transform);
        }

        public void OnBackButton()
        {
            galaxySwitch.ToPlanet(galaxySwitch.planets[0].transform);
            UIManager.LoadProxy("好友界面");
        }

        public override void Close()
        {
            base.Close();

            // When the panel was loaded through a UIProxy, the whole proxy object is destroyed;
            // otherwise only this panel is. DestroyImmediate removes it at once, not at the end of
            // the frame.
            UIProxy proxy = this.gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            { MonoBehaviour.DestroyImmediate(proxy.gameObject); }
            else
            { MonoBehaviour.DestroyImmediate(this.gameObject); }
            
        }
    }

}
