/*
 * Runs the screen for placing owned bosses into planet slots. Start builds one roster entry per
 * owned boss and, for each planet after index 0, a group of slot items stored by star id. Every
 * item's click goes to OnItemClick, which keeps the selected slot in _slot and moves bosses
 * between it and the roster, hiding the roster entries of bosses that sit in a slot.
 * OnToggleValueChange opens and closes edit mode, and closing writes the layout through
 * SaveSelectBossList. While the screen is open, a coroutine keeps each slot group on its planet's
 * screen position.
 */
using ME.Entity;
using ME.Localization;
using ME.Scene;
using ME.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class AssignBossUI : Frame
	{
		[SerializeField] public UITweener 				tweener;
		[SerializeField] public GameObject 				allGo;
		[SerializeField] public AssignBossItem 			bossItem;
		[SerializeField] public Transform	 			unselectBossParent;
		[SerializeField] public Transform				planetTransform;
		[SerializeField] public Transform               planetParent;
        [SerializeField] public Vector3[] bossItemPosition;
        [SerializeField] public Vector3 nameItemPosition;
        [SerializeField] public Transform starNameParent;
        [SerializeField] public UguiTweenPosition homeTween;
        [SerializeField] public TweenScale titleTween;
        [SerializeField] public GameObject newBossRedPoint;
        [SerializeField] public GameObject najaButton;
		private GalaxySwitch 				galaxySwitch;
		private Text[]						starNameList;
		private Transform[]					selectBossParent;
		private bool						isopen;
        private Dictionary<int, List<AssignBossItem>> selectBossItemList = new Dictionary<int, List<AssignBossItem>>();
		private List<AssignBossItem> 	  unselectBossItemList = new List<AssignBossItem>();
		private bool						isFirst = true;
		private PlayerRoster              playerRoster;
		private AssignBossItem            _slot;
		private Coroutine                 _updateBossItemPositionRoutine;

		/// <summary>
		/// playerRoster and galaxySwitch must be set before InstanceAllItem runs, because it reads
		/// both. The handlers added here are removed in OnDestroy.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			galaxySwitch = Controller.galaxySwitch;
			if(galaxySwitch != null) {
				galaxySwitch.StateChangeHandler += OnGalaxyStateChange;
			}
			PlayerManager.mainPlayer.openStarHandler += OnOpenStar;
			tweener.PlayForward();
            playerRoster = PlayerManager.mainPlayer.roster;
			if (playerRoster != null) {
                playerRoster.bossHandler += BossOpen;
            }
			InstanceAllItem();
            RefreshRedPoint();
            najaButton.SetActive(PlayerManager.IsNajaUnlocked());
		}
		
		protected override void OnDestroy()
		{
			if (galaxySwitch != null) {
				galaxySwitch.StateChangeHandler -= OnGalaxyStateChange;
			}
			PlayerManager.mainPlayer.openStarHandler -= OnOpenStar;
			if (playerRoster != null) {
				playerRoster.bossHandler -= BossOpen;
			}
		}
		private void BossOpen (object ob, EventArgs ar)
		{
			RefreshRedPoint ();
		}
        private void RefreshRedPoint()
        {
            var isOn = RedPointUtils.AnyNewBossOrNewStarSlot();
            newBossRedPoint.SetActive(isOn);
        }
        /// <summary>
        /// Leaving for a planet plays the panel tween backwards and closes the frame once it
        /// finishes.
        /// </summary>
        private void OnGalaxyStateChange(SwitchBase.EState state, float progress)
		{
			switch(state) {
			case SwitchBase.EState.ToPlanet:
                tweener.AddOnFinished(Close);
                tweener.PlayReverse();
				break;
			}
		}
		
		/// <summary>
		/// Roster entries for bosses on defend are hidden at once. In star.bosses, 0 means empty,
		/// -1 means locked and any other value is a boss id. The slot clicked at the end is the
		/// last empty slot found on any planet, or the last filled slot if none is empty: with
		/// bosses [5, 0, 0] it is index 2.
		/// </summary>
		private void InstanceAllItem ()
		{
			// 初始化所有已拥有的boss栏位
			playerRoster.ForEachBoss( boss => {
				unselectBossItemList.Add(InstanceOneUnselectBossItem(boss.id));
				if(PlayerManager.mainPlayer.roster.IsBossOnDefend(boss.id)){
					SetItemState (boss.id, false);
				}
			});
			// 初始化所有行星的boss栏位
			selectBossParent = new Transform[galaxySwitch.planets.Length];
			starNameList = new Text[galaxySwitch.planets.Length];
			bool isfirst = false;
			AssignBossItem slot = null;
			for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; i++)
			{
				// 找到行星数据
				var planet = galaxySwitch.planets[i];
				var starData = GameData.LoadStarDataByColliderName(planet.name);
				if(starData == null){
					continue;
				}
				var star = ME.Entity.PlayerManager.mainPlayer.GetStar(starData.id);
				if(star == null){
					continue;
				}
                // 加载星球底部bossparent
                selectBossParent[i] = Instantiate(planetTransform) as Transform;
                selectBossParent[i].name = planetTransform.name + "_" +i;
                selectBossParent[i].gameObject.SetActive(true);
                selectBossParent[i].SetParent(planetParent);
                selectBossParent[i].localScale = Vector3.one;

                // 加载星球上每个boss栏
                var bossItem = new List<AssignBossItem>();
                for (int j = 0, jmax = star.bosses.Count; j < jmax; j++)
                {
                    var item = Instantiate(this.bossItem) as AssignBossItem;
                    item.gameObject.SetActive(true);
                    item.transform.SetParent(selectBossParent[i]);
					// bossItemPosition is indexed by slot index, so it needs an entry for every
					// slot a star can have.
					item.transform.localPosition = bossItemPosition[j];
                    item.transform.name = this.bossItem.name + "_" + j;
                    // Slots start at zero scale; their tweens only play forward when edit mode
                    // opens.
                    item.transform.localScale = Vector3.zero;
                    item.clickHandle += OnItemClick;
					if(star.bosses[j] == 0){// 未选中，空
                        item.SetSelectItemState(starData.id, j, -1, false);
						slot = item;
						isfirst = true;
					}else if (star.bosses[j] == -1){// 未解锁
						item.SetSelectItemState(starData.id, j, -1, true);
					}else{// 已拥有，选中
                        item.SetSelectItemState(starData.id, j, star.bosses[j], false);
						if (!isfirst) {
							slot = item;
						}
					}

                    bossItem.Add(item);
                }
                // Dictionary.Add throws if the star id is already a key, so each star's group must
                // be built only once.
                selectBossItemList.Add(starData.id, bossItem);

            }
			if (slot != null) {
				// This goes through ClickItem, so the chosen slot's seen key is marked as well.
				// With isFirst still true, OnItemClick then selects and highlights it.
				slot.ClickItem ();
			}
            StartCoroutine(UpdateNameItemPosition());
        }
		private AssignBossItem InstanceOneUnselectBossItem(int bossId)
		{
			// New roster entries sit at the parent's origin at zero scale until
			// BossItemAppearEffect plays their tweens.
			var item = Instantiate(this.bossItem) as AssignBossItem;
            item.gameObject.SetActive(true);
            item.transform.SetParent(unselectBossParent); 
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.zero;
            item.clickHandle += OnItemClick;
            item.SetUnselectItem(bossId);
			return item;
		}

		/// <summary>
		/// Builds the slot group for one newly opened star the same way InstanceAllItem does, but
		/// chooses no slot. It stops at the first planet whose star id matches.
		/// </summary>
		private void OnOpenStar(int id){
			for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; i++)
			{
				// 找到行星数据
				var planet = galaxySwitch.planets[i];
				var starData = GameData.LoadStarDataByColliderName(planet.name);
				if(starData == null){
					continue;
				}
				var star = ME.Entity.PlayerManager.mainPlayer.GetStar(starData.id);
				if(star == null){
					continue;
				}
				if(id == star.id){
					// 加载星球底部bossparent
					selectBossParent[i] = Instantiate(planetTransform) as Transform;
					selectBossParent[i].name = planetTransform.name + "_" +i;
					selectBossParent[i].gameObject.SetActive(true);
					selectBossParent[i].SetParent(planetParent);
	                selectBossParent[i].localScale = Vector3.one;
					// 加载星球上每个boss栏
					var bossItem = new List<AssignBossItem>();
					for (int j = 0, jmax = star.bosses.Count; j < jmax; j++)
					{
						var item = Instantiate(this.bossItem) as AssignBossItem;
	                    item.gameObject.SetActive(true);
						item.transform.SetParent(selectBossParent[i]);
						item.transform.localPosition = bossItemPosition[j];
						item.transform.name = this.bossItem.name + "_" + j;
						item.transform.localScale = Vector3.zero;
						item.clickHandle += OnItemClick;
						if(star.bosses[j] == 0){// 未选中
                            item.SetSelectItemState(starData.id, j, -1, false);
						}else if (star.bosses[j] == -1){// 未解锁
							item.SetSelectItemState(starData.id, j, -1, true);
						}else{// 已拥有，选中
                            item.SetSelectItemState(starData.id, j, star.bosses[j], false);
						}
						bossItem.Add(item);
					}
                    selectBossItemList.Add(starData.id, bossItem);
					break;
				}

			}
		}

		/// <summary>
		/// The first slot click only selects and highlights it, and other clicks are ignored until
		/// a slot is selected. A later slot click moves the highlight; if that slot holds a boss,
		/// the boss's roster entry shows again and the slot empties. A roster click returns the
		/// selected slot's boss to the roster, hides the picked entry and puts its boss in the
		/// slot: with boss 5 in the slot and boss 8 picked, entry 5 reappears, entry 8 hides and
		/// the slot shows 8.
		/// </summary>
		private void OnItemClick(object ob, EventArgs ar)
		{
			var item = ob as AssignBossItem;
			if (item == null) {
				return;
			}
			if (isFirst && item.isSlot) {
				isFirst = false;
				_slot = item;
				_slot.lightGo.SetActive (true);
				return;
			}
			if (_slot == null) {
				return;
			}
			if (item.isSlot) {
				_slot.lightGo.SetActive (false);
				_slot = item;
				_slot.lightGo.SetActive (true);
				if (_slot.bossId > 0) {
					SetItemState (_slot.bossId, true);
					_slot.BossChange (-1);
				}
			} else {
				if(_slot.bossId > 0){
					SetItemState (_slot.bossId, true);
				}
				SetItemState (item.bossId, false);
				_slot.BossChange (item.bossId);
			}

		}
		/// <summary>
		/// Sets the state of the item.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="state">If set to <c>true</c> change to unselected <c>false</c> change to selected .</param>
		private void SetItemState(int id, bool state)
		{
			// true shows the roster entry for id and false hides it. Only the first matching entry
			// changes, and an id with no entry changes nothing.
			for(int i = 0, imax = unselectBossItemList.Count; i < imax; i++){
				if(unselectBossItemList[i].bossId == id){
					unselectBossItemList[i].gameObject.SetActive (state);
					break;
				}
			}
		}
		/// <summary>
		/// With no target, the boss is removed from before and given a new roster entry; otherwise
		/// the two items swap boss ids.
		/// </summary>
		private void ChangeItemState(AssignBossItem before, AssignBossItem now)
		{
			if (now == null) {
				int id = before.bossId;
				before.BossChange (-1);
				unselectBossItemList.Add(InstanceOneUnselectBossItem(id));
			} else {
				int id = before.bossId;
				before.BossChange (now.bossId);
				now.BossChange (id);
			}
		}

		/// <summary>
		/// Opening restarts the slot position coroutine, stopping any earlier one so only one runs.
		/// It then plays the slot and roster tweens and stores the current boss and slot counts
		/// used by the new-boss red point. Closing stops that coroutine, saves the layout, reverses
		/// the tweens and marks every unlocked slot and every boss in a slot or the roster as seen.
		/// In both cases the home planet's materials are tinted half transparent while editing and
		/// white otherwise.
		/// </summary>
		public void OnToggleValueChange()
		{
            isopen = !isopen;
            galaxySwitch.SetEditorState(isopen);
            if (isopen) {
                if (_updateBossItemPositionRoutine != null) {
                    StopCoroutine(_updateBossItemPositionRoutine);
                }
                _updateBossItemPositionRoutine = StartCoroutine(UpdateBossItemPosition());
                foreach (var pair in selectBossItemList) {
                    for (int i = 0, imax = pair.Value.Count; i < imax; i++) {
                        pair.Value[i].tween.PlayForward();
                        var point = pair.Value[i].GetComponent<AssignBossUIRedPoint>();
                        if (point != null) {
                            point.RefreshNewSlotRedPoint (null, null);
                        }
                    }
                }
                StartCoroutine(BossItemAppearEffect());
                homeTween.PlayForward();
                titleTween.PlayForward();
                if (playerRoster != null) {
                    RedPointUtils.SetSaveValue("KnownBoss", playerRoster.bossQueue.Count);
                    if (PlayerManager.IsNajaUnlocked()) {
                        RedPointUtils.SetSaveValue("KnownBossSlot", GetOwnBossSlotAmount());
                    }
                    RefreshRedPoint();
                }
            } else {
                if (_updateBossItemPositionRoutine != null) {
                    StopCoroutine(_updateBossItemPositionRoutine);
                    _updateBossItemPositionRoutine = null;
                }
                SaveSelectBossList();
                
                foreach (var pair in selectBossItemList)
                {
                    for (int i = 0, imax = pair.Value.Count; i < imax; i++)
                    {
                        pair.Value[i].tween.PlayReverse();
                        if (!pair.Value[i].islock)
                        {
                            RedPointUtils.SetSaveState("BossSlot" + pair.Value[i].planetId + "_" + pair.Value[i].index);
                        }
                        int id = pair.Value[i].bossId;
                        if (id != -1)
                        {
                            RedPointUtils.SetSaveState("OwnBoss" + id);
                        }
                    }
                }
                for (int i = 0, imax = unselectBossItemList.Count; i < imax; i++)
                {
                    unselectBossItemList[i].tween.PlayReverse();
                    RedPointUtils.SetSaveState("OwnBoss" + unselectBossItemList[i].bossId);
                }
                homeTween.PlayReverse();
                titleTween.PlayReverse();
            }
            allGo.SetActive(isopen);
            galaxySwitch.isAssignBoss = isopen;
            
            var renderer = galaxySwitch.planets[0].transform.GetComponentInChildren<Renderer>();
            if (renderer != null) {
                for (int i = 0, imax = renderer.materials.Length; i < imax; i++) {
                    renderer.materials[i].SetColor(ShaderEx.TintColorID, isopen ? new Color(1, 1, 1, 0.5f) : Color.white);
                }
            }
        }

		/// <summary>
		/// Counts unlocked slots, filled or empty, on planets after index 0: bosses [5, 0, -1] add
		/// 2. Returns 0 when there is no galaxy switch.
		/// </summary>
		private static int GetOwnBossSlotAmount()
		{
			var galaxySwitch = Controller.galaxySwitch;
			int slotAmount = 0;
			if(galaxySwitch != null) {
				for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; i++)
				{
					// 找到行星数据
					var planet = galaxySwitch.planets[i];
					var planetData = GameData.LoadStarDataByColliderName(planet.name);
					if(planetData == null){
						continue;
					}
					var star = PlayerManager.mainPlayer.GetStar(planetData.id);
					if(star == null){
						continue;
					}
					for(int j = 0, jmax = star.bosses.Count; j < jmax; j++){
						var bossId = star.bosses[j];
						if(bossId != -1){
							slotAmount ++;
						}
					}
				}
			}
			return slotAmount;
		}

        /// <summary>
        /// 保存剩余未上阵的boss和已经上阵的boss到本地和服务器
        /// </summary>
        private void SaveSelectBossList()
        {
            // Maps each slot back to the star.bosses coding: locked -1, empty 0, otherwise the
            // boss id, so slots [boss 5, empty, locked] save as [5, 0, -1]. The roster list holds
            // every roster entry's id, including entries hidden because their boss is in a slot,
            // since hiding does not remove them.
            var newBossList = new Dictionary<int, List<int>>(); ;// 已拥有的boss列表
                                                        // 保存已选中的boss
            foreach (var pair in selectBossItemList)
            {
                var bossIds = new List<int>();
                for (int i = 0, imax = pair.Value.Count; i < imax; i++)
                {

                    if (pair.Value[i].islock)
                    {
                        bossIds.Add(-1);
                    }
                    else if (pair.Value[i].bossId == -1)
                    {
                        bossIds.Add(0);
                    }
                    else
                    {
                        bossIds.Add(pair.Value[i].bossId);
                    }
                }
                newBossList.Add(pair.Key, bossIds);
            }
            var unselectIds = new List<int>();
            for (int i = 0, imax = unselectBossItemList.Count; i < imax; i++)
            {
                unselectIds.Add(unselectBossItemList[i].bossId);
            }
            PlayerManager.mainPlayer.SC_SaveStarBoss(newBossList, unselectIds);
        }

	    /// <summary>
	    /// Plays one roster entry's tween per frame, so the entries appear in turn, and refreshes
	    /// each red point as it appears.
	    /// </summary>
	    private IEnumerator BossItemAppearEffect()
		{
			for (int i = 0, imax = unselectBossItemList.Count; i < imax; i++)
			{
				unselectBossItemList[i].tween.PlayForward();
				var point = unselectBossItemList[i].GetComponent<AssignBossUIRedPoint>();
				if (point != null) {
					point.RefreshNewSlotRedPoint (null, null);
				}
				yield return 1;
			}
		}

		/// <summary>
		/// Runs until OnToggleValueChange stops it. Every frame it moves each slot group to the 2D
		/// camera's world point for its planet's screen point.
		/// </summary>
		private IEnumerator UpdateBossItemPosition()
		{
			while (true) {
				for(int i = 1, imax = galaxySwitch.planets.Length; i < imax; i++)
				{
					if(selectBossParent[i] != null)
					{
						selectBossParent[i].localPosition = GameInstance.cam2d.ScreenToWorldPoint(galaxySwitch.GetPlanetScreenPoint(i));
					}
				}
				yield return 1;
			}
		}
        /// <summary>
        /// Started once from InstanceAllItem and not stopped here. It tracks the planets the same
        /// way, offset by nameItemPosition.
        /// </summary>
        private IEnumerator UpdateNameItemPosition()
        {
            while (true)
            {
                for (int i = 1, imax = galaxySwitch.planets.Length; i < imax; i++)
                {
                    if (starNameList[i] != null)
                    {
                        starNameList[i].transform.localPosition = GameInstance.cam2d.ScreenToWorldPoint(galaxySwitch.GetPlanetScreenPoint(i)) + nameItemPosition;
                    }
                }
                yield return 1;
            }
        }
		
		public void OnHomeButton()
		{
			// Leaves edit mode first, so the layout is saved and the home planet's tint is
			// restored before the switch reads it.
			if (isopen) {
				OnToggleValueChange();
			}
			galaxySwitch.ToPlanet(galaxySwitch.planets[0].transform);
		}

		/// <summary>
		/// If the frame sits under a UIProxy, the proxy's whole object is destroyed; otherwise only
		/// this frame's own object is.
		/// </summary>
		public override void Close ()
		{
			base.Close ();
			UIProxy ui = this.gameObject.GetComponentInParent<UIProxy> ();
			if (ui != null) {
				GameObject.DestroyImmediate (ui.gameObject);
			} else {
				GameObject.DestroyImmediate (this.gameObject);
			}
		}
	}
}
