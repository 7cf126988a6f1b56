/*
 * Runs the nebula (galaxy) view and the camera flights between it and a single planet scene, on
 * top of the SwitchBase state flow of InGalaxy, ToPlanet, OnPlanet and ToGalaxy. Start subscribes
 * to player, skirmish and mission events and then calls Init, which clones planet and area
 * templates under named child transforms; OnDestroy removes those subscriptions. Clicks arrive as
 * rays through OnRaycast: area colliders start the area-opening flow of checks, a lacking-resource
 * or confirm dialog, then a server open call, while other colliders go to ToPlanet, which
 * dispatches on the name prefix. A pool of free star-slot indexes, five per area, is drawn by
 * RandomIndex for pvp and reward planets and refilled when they leave or an area opens. Collecting
 * a reward flies effect objects from its planet to the main planet and pulses the main planet's
 * TweenScale.
 */
using System;
using UnityEngine;
using System.Collections;
using ME.Utils;
using ME.Localization;
using ME.Scene;
using ME.UI;
using System.Collections.Generic;
using pelvavio;
using pelvavio.battle;
using ME.Media.Helper;

namespace ME.Entity
{
    using Messages = ME.UI.Messages;
    /// <summary>
    /// Fields such as _state, _scene, _cameraTransform, galaxy, watchGalaxy, represent, totalTime
    /// and _elapsedTime are not declared in this class and come from SwitchBase.
    /// </summary>
    public class NebulaeSwitch : SwitchBase
    {
        /// <summary>
        /// Init looks up this many children named fengwo1 to fengwoN, plus five star slots named
        /// fengwoN_1 to fengwoN_5 under each, so the value must match the scene hierarchy.
        /// </summary>
        public int areaCount = 28;
        /// <summary>
        /// Only its height is read: OnZoomProcess refuses to zoom out while the camera is above it.
        /// </summary>
        public Transform maxCameraPosition;
        /// <summary>
        /// The two corners are projected to screen space in OnDragProcess, and panning stops once a
        /// corner would leave the screen edge.
        /// </summary>
        public Transform leftUpPosition;
        public Transform rigthDownPosition;
        /// <summary>
        /// Entry 0 is the depth reference in GetDistanceBetweenCameraAndScene; the entry whose
        /// NebulaeSwitchPlanet has isMain set is the target of reward fly effects.
        /// </summary>
        public Transform[] planetTransforms;
        /// <summary>
        /// Instanced once in Init as _effectGo; it rides on the camera during flights and is hidden
        /// again near the end of each flight.
        /// </summary>
        public GameObject effectPrefab;
        /// <summary>
        /// The single template that is cloned for the pve, limit, pvp, reward and evp planets.
        /// </summary>
        public NebulaeSwitchPlanet PlanetTemplate;
        public Transform pveParent;
        public Transform limitedMissionParent;
        /// <summary>
        /// Cloned once for each of the areaCount areas in Init.
        /// </summary>
        public NebulaeSwitchArea AreaTemplate;
        /// <summary>
        /// fromColor restores the tint of a deselected area; toColor marks the selected area and is
        /// the base color of the breathing effect.
        /// </summary>
        public Color fromColor;
        public Color toColor;
        /// <summary>
        /// Cloned at most once, into _openAreaEffectGo, and moved to whichever area opens next.
        /// </summary>
        public GameObject openAreaEffectGo;
        public GameObject rewardGemEffectGo;
        public GameObject rewardExpEffectGo;

        /// <summary>
        /// Set whenever a planet is entered; the first drag on the planet clears it after calling
        /// CalculateParams once.
        /// </summary>
        private bool _isFirstTime = true;
        private GameObject _effectGo;
        private Rotate[] _rotates;
        /// <summary>
        /// Reward items that already got a planet, so RefreshGemRewardPlanets does not place them
        /// twice; an item leaves the list when its reward is collected.
        /// </summary>
        private List<PlayerManager.RewardItem> createdRewardItem = new List<PlayerManager.RewardItem>();
        /// <summary>
        /// EVP mission ids that already have a planet; evp planets are created once and are only
        /// recolored or shown and hidden afterwards.
        /// </summary>
        private List<int> createdEVPIDs = new List<int>();

        private NebulaeSwitchPlanet _pvePlanet;
        private List<NebulaeSwitchPlanet> _pvePlanets;
        private NebulaeSwitchPlanet _limitedPlanet;
        private List<NebulaeSwitchPlanet> _evpPlanets;
        private List<NebulaeSwitchPlanet> _pvpPlanets;
        private List<NebulaeSwitchPlanet> _rewardPlanets = new List<NebulaeSwitchPlanet>();
        /// <summary>
        /// Indexed in step with _allAreaTransform, so entry i belongs to area fengwo(i+1).
        /// </summary>
        private List<NebulaeSwitchArea> _areaOpens;
        private List<Transform> _allAreaTransform;
        private List<Transform> _allStarTransform;
        /// <summary>
        /// Free slot indexes into _allStarTransform; index i*5+j is slot j+1 of area i+1, so 7
        /// means fengwo2_3.
        /// </summary>
        private List<int> _allRandomIndex;
        /// <summary>
        /// Area that was last tinted toColor; OnConfirmHandler reads its name to decide which area
        /// to open.
        /// </summary>
        private Transform _lastSelectArae;
        private bool _isPlanetDragged = false;
        /// <summary>
        /// Number of opened areas, read from the player in Init and again in OpenAreaHandler.
        /// </summary>
        private int _openCount = 0;
        private PlayerSkirmish _skirmish;
        /// <summary>
        /// Reused list of lacking resources with the missing amounts, handed to the
        /// lacking-resource dialog.
        /// </summary>
        private List<ClientKeyValue> _source;
        private GameObject _openAreaEffectGo;
        /// <summary>
        /// While _lastOpenAreaPlayerCount is above zero, RandomIndex draws only from the tail of
        /// the pool, where the newest area's slots were appended; -1 switches that mode off.
        /// </summary>
        private int _lastOpenAreaId = 0;
        private int _lastOpenAreaPlayerCount = 0;
        /// <summary>
        /// One-element buffer, so OnRaycast looks at one hit at most.
        /// </summary>
        private RaycastHit[] _hitInfos;
        /// <summary>
        /// Maps each reward planet's game object to its reward item, so a collected reward finds
        /// its planet and TestFly finds its reward.
        /// </summary>
        private Dictionary<GameObject, PlayerManager.RewardItem> obj2RewardItems = new Dictionary<GameObject, PlayerManager.RewardItem>();
        private Coroutine changeHomeScaleCoroutine;
        private Coroutine areaBreathCoroutine;
        /// <summary>
        /// Original target scale and duration of the main planet's TweenScale, captured in Init so
        /// ChangeHomeScale can always restore them after a pulse.
        /// </summary>
        private Vector3 homeScaleTo;
        private float homeScaleDuration;

        /// <summary>
        /// The flags combine the Home, Universe and Find sounds for this view.
        /// </summary>
        public override ESoundFlags soundFlags
        {
            get
            {
                return ESoundFlags.Home | ESoundFlags.Universe | ESoundFlags.Find;
            }
        }

        /// <summary>
        /// _source and _skirmish have to be set before Init, because Init calls UpdatePvpPlanet,
        /// which reads _skirmish.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            this._source = new List<ClientKeyValue>();
            this._skirmish = PlayerManager.mainPlayer.skirmish;

            // The handler refreshes the area covers and plays the unlock effect when the server
            // reports an opened area.
            PlayerManager.mainPlayer.openAreaHandler += OpenAreaHandler;

            // Without a skirmish the pvp planets never appear, since UpdatePvpPlanet returns early
            // and no enemy events arrive.
            if (this._skirmish != null)
            {
                this._skirmish.GetDetailHandler += GetDetailEnemyHandler;
                this._skirmish.ReceiveEnemyHandler += UpdatePvpPlanet;
                this._skirmish.AddEnemyHandler += AddPvpPlanet;
                this._skirmish.DeleteEnemyHandler += DeletePvpPlanet;
            }

            PlayerManager.LimitMissionStartEvent += RefreshLimitedMission;
            PlayerManager.LimitMissionCloseEvent += RefreshLimitedMission;
			PlayerManager.LimitMissionCompleteEvent += RefreshLimitedMission;
            PlayerManager.EVPRefreshEvent += RefreshEVPMission;
            // A level-up can change which EVP missions are enabled, so the EVP planets are
            // refreshed then as well.
            PlayerManager.mainSoldier.Register0("Levelup", this.RefreshEVPMission, false);

            // Any resource change re-runs CheckAreaCanOpen, so the breathing hint follows what the
            // player can afford.
            PlayerManager.mainPlayer.ResourceChanged += resource_ValueChanged;
            this.StateChangeHandler += OnStateChange;
            PlayerManager.RefreshNebulaeRewardEvent += RefreshGemRewardPlanets;
            PlayerManager.GetRewardEvent += HandleOnGetReward;

            this.Init();

            // The buffer is created after Init; OnRaycast is the only reader.
            this._hitInfos = new RaycastHit[1];
        }

        /// <summary>
        /// Undoes every subscription made in Start, and also drops a pending OnLoaded handler if a
        /// planet scene was still loading.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            PlayerManager.mainPlayer.openAreaHandler -= OpenAreaHandler;

            if (this._skirmish != null)
            {
                this._skirmish.GetDetailHandler -= GetDetailEnemyHandler;
                this._skirmish.ReceiveEnemyHandler -= UpdatePvpPlanet;
                this._skirmish.AddEnemyHandler -= AddPvpPlanet;
                this._skirmish.DeleteEnemyHandler -= DeletePvpPlanet;
            }

            PlayerManager.LimitMissionStartEvent -= RefreshLimitedMission;
            PlayerManager.LimitMissionCloseEvent -= RefreshLimitedMission;
			PlayerManager.LimitMissionCompleteEvent -= RefreshLimitedMission;
            PlayerManager.EVPRefreshEvent -= RefreshEVPMission;
            PlayerManager.mainSoldier.Unregister0("Levelup", this.RefreshEVPMission);

            PlayerManager.mainPlayer.ResourceChanged -= resource_ValueChanged;

            if (this._scene != null)
            {
                this._scene.UnregisterEvt("OnLoaded", this.OnSceneLoaded);
            }

            this.StateChangeHandler -= OnStateChange;
            PlayerManager.RefreshNebulaeRewardEvent -= RefreshGemRewardPlanets;
            PlayerManager.GetRewardEvent -= HandleOnGetReward;
        }


        /// <summary>
        /// Returns true when the ray is used up. In InGalaxy that means any hit and false when
        /// nothing is hit; during either flight every ray is swallowed so input cannot start a
        /// second transition; OnPlanet and other states return false.
        /// </summary>
        public bool OnRaycast(Ray ray)
        {
            switch (this._state)
            {
                case EState.InGalaxy:
                    if (Physics.RaycastNonAlloc(ray, this._hitInfos) > 0)
                    {
                        var hitInfo = this._hitInfos[0];
                        if (hitInfo.collider != null)
                        {
                            GameAudio.PlayByName("按键类/boss头像按键");
                            // Colliders whose name begins with fengwo are area covers; any other
                            // collider is treated as a planet.
                            if (hitInfo.collider.name.StartsWith("fengwo"))
                            {
                                this.OnClickArea(hitInfo.transform);
                            }
                            else
                            {
                                this.ToPlanet(hitInfo.transform);
                            }
                        }

                        // The ray counts as used even when the first hit has no collider.
                        return true;
                    }

                    return false;

                case EState.ToGalaxy:
                case EState.ToPlanet:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A positive delta moves the camera forward (zoom in) and is refused once the camera is
        /// below watchGalaxy; a negative delta is refused above maxCameraPosition. The step is half
        /// the delta along the view direction, so a delta of 4 moves 2 units. The limit is checked
        /// before moving, so one step can pass it slightly.
        /// </summary>
        public void OnZoomProcess(float deltaZoomMag)
        {
            if (deltaZoomMag > 0)
            {
                if (_cameraTransform.position.y < watchGalaxy.position.y) return;
            }
            if (deltaZoomMag < 0)
            {
                if (_cameraTransform.position.y > maxCameraPosition.position.y) return;
            }
            _cameraTransform.position += _cameraTransform.forward * (deltaZoomMag * 0.5f);
            // watchGalaxy follows the camera's x and z, and keeps its height as the zoom-in limit.
            watchGalaxy.position = new Vector3(_cameraTransform.position.x, watchGalaxy.position.y, _cameraTransform.position.z);
        }

        /// <summary>
        /// Null when no pvp planet exists yet.
        /// </summary>
        public GameObject GetFirstPVPPlant()
        {
            return this._pvpPlanets != null && this._pvpPlanets.Count > 0 ? this._pvpPlanets[0].gameObject : null;
        }

        /// <summary>
        /// Puts the camera over the object at its current height, then moves it back along -z so
        /// the tilted view line lands on the object. With a pitch of 60 degrees, camOffset is 30
        /// and its tangent about 0.577; an object 100 units below then moves the camera back about
        /// 57.7. For a pitch outside 0 to 90 exclusive the tangent stays 0 and the camera ends
        /// directly above.
        /// </summary>
        public void FocusOnGameObject(GameObject obj)
        {
            Vector3 camEulerPosition = obj.transform.position;
            camEulerPosition.y = this._cameraTransform.position.y;
            float camOffset = 90 - this._cameraTransform.localEulerAngles.x;
            float offsetTan = 0;
            if (camOffset > 0 && camOffset < 90)
            {
                float camOffsetRad = camOffset * Mathf.Deg2Rad;
                offsetTan = Mathf.Tan(camOffsetRad);
            }
            else
            {
                Debug.LogWarning("摄像机位置被调整了，重新算一下偏移值");
            }
            // Vertical gap between the object and the camera, which with the tangent gives the
            // horizontal shift.
            float offsetDis = Mathf.Abs(obj.transform.position.y - camEulerPosition.y);
            camEulerPosition.z -= offsetDis * offsetTan;
            Debug.Log(camEulerPosition.ToString());
            this._cameraTransform.position = camEulerPosition;
        }

        /// <summary>返回 true 为中断连续操作，false 为不中断点击事件</summary>
        public bool OnDragProcess(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // During flights the drag is swallowed, so it does not also act as a click.
            switch (state)
            {
                case EState.ToGalaxy:
                case EState.ToPlanet:
                    return true;

                case EState.InGalaxy:
                    // 检测星云边界
                    Vector3 topleft = GameInstance.cam3d.WorldToScreenPoint(this.leftUpPosition.position);
                    Vector3 bottomRight = GameInstance.cam3d.WorldToScreenPoint(this.rigthDownPosition.position);
                    Vector3 offsetxz = Vector3.zero;
                    // Dragging right while the upper-left corner is already right of the left
                    // screen edge, or dragging left while the lower-right corner is already left
                    // of the right edge, would show empty space, so the horizontal step is
                    // dropped.
                    if ((eventData.delta.x > 0 && topleft.x > 0) || (eventData.delta.x < 0 && bottomRight.x < GameInstance.cam3d.pixelWidth))
                    {
                    }
                    else
                    {
                        offsetxz = _cameraTransform.right * eventData.delta.x;
                    }
                    Vector3 offsetyz = Vector3.zero;
                    // The same rule for vertical drags, with screen y growing upward: each corner
                    // is kept beyond its screen edge.
                    if ((eventData.delta.y < 0 && topleft.y < GameInstance.cam3d.pixelHeight)
                         || (eventData.delta.y > 0 && bottomRight.y > 0))
                    {
                    }
                    else
                    {
                        offsetyz = _cameraTransform.up * eventData.delta.y;
                    }
                    // The delta is subtracted, so the nebula follows the finger while the camera
                    // moves the other way.
                    _cameraTransform.position -= offsetxz;
                    _cameraTransform.position -= offsetyz;
                    // Here watchGalaxy takes the full camera position, while OnZoomProcess keeps
                    // its height.
                    watchGalaxy.position = _cameraTransform.position;
                    return true;

                // On a planet the first drag calls CalculateParams once and marks the planet as
                // dragged, so ToGalaxy re-applies SetOffset; false lets the click go on.
                case EState.OnPlanet:
                    if (this._isFirstTime)
                    {
                        this.CalculateParams();
                        this._isFirstTime = false;
                    }
                    this._isPlanetDragged = true;
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the depth of planet 0 along the camera's forward axis plus 400: the cosine of
        /// the angle times the distance. A planet 1000 away at 60 degrees off axis gives 0.5 * 1000
        /// + 400 = 900. With no planets it returns 0. _ToSide uses it as the screen depth.
        /// </summary>
        protected override float GetDistanceBetweenCameraAndScene()
        {
            if (this.planetTransforms.Length < 1) return 0;
            var prop = Mathf.Cos(Vector3.Angle(planetTransforms[0].position - _cameraTransform.position,
                                       _cameraTransform.forward) / 180f * Mathf.PI);
            var dis = Vector3.Distance(planetTransforms[0].position, _cameraTransform.position);
            return prop * dis + 400;
        }

        /// <summary>
        /// Moves galaxy, watchGalaxy and the camera by however far the planet scene's represent has
        /// moved since _originalRepresentPosition was recorded, so the nebula stays lined up with
        /// the planet.
        /// </summary>
        protected override void SetOffset()
        {
            var representOffset = this._scene.represent.transform.position - this._originalRepresentPosition;
            galaxy.position +=  representOffset;
            watchGalaxy.position += representOffset;
            _cameraTransform.position += representOffset;
        }

        /// <summary>
        /// Acts only from OnPlanet; from any other state only the base call runs.
        /// </summary>
        public override void ToGalaxy()
        {
            base.ToGalaxy();

            if (this._state == EState.OnPlanet)
            {
                // A drag on the planet may have moved represent, so the offset is re-applied
                // before CalculateParams uses the positions.
                if (this._isPlanetDragged)
                {
                    this.SetOffset();
                    this._isPlanetDragged = false;
                }

                this.CalculateParams();
                this.SetEffectParent(this._cameraTransform);
                this._effectGo.SetActive(true);
                this._state = EState.ToGalaxy;
                GameAudio.Push(this);
                // Listeners see ToGalaxy with progress 0 as the flight begins.
                if (StateChangeHandler != null) StateChangeHandler(this._state, 0);

                // Each return to the nebula asks the server for fresh nebula data.
                PlayerManager.SendNebulaeRequest();
            }
        }

        /// <summary>
        /// Works only in InGalaxy and dispatches on the planet name prefix. Branches that return
        /// early leave _state unchanged and start no flight: a too-low level on pve, a matched pvp
        /// or reward planet, a limit mission not at EndTick, an evp mission that is not enabled, an
        /// unknown star, or a locked star.
        /// </summary>
        public override void ToPlanet(Transform planet)
        {
            base.ToPlanet(planet);

            if(this._state == EState.InGalaxy)
            {
                // A fresh arrival, so the first drag on the planet recomputes the params.
                this._isFirstTime = true;
                this._elapsedTime = 0f;

                this._currentPlanet = planet;
                // True means a planet scene is being loaded and the flight starts in
                // OnSceneLoaded; false means ChangeScene returned false and the flight starts
                // right here.
                bool isOperatePlanet = true;
                if (this._currentPlanet.name.StartsWith("pve"))
                {
                    if (this._currentPlanet.name == "pve")
                    {
                        var openLevel = this._pvePlanet.GetPvePlanetOpenLevel();
                        if (PlayerManager.mainPlayer.level < openLevel)
                        {
                            Messages.Show(string.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), openLevel));
                            GameAudio.PlayByName("负面反馈");
                            return;
                        }
                        this._pvePlanet.OnClickPlanet();
                    }
                    else
                    {
                        // Names of the form pve<N> index _pvePlanets; a suffix that does not parse
                        // gives -1, nothing is clicked and the flight still goes on.
                        string pveStr = this._currentPlanet.name.Substring("pve".Length);
                        int pveIndex = Converter.Parse(pveStr, -1);
                        if (pveIndex != -1)
                        {
                            this._pvePlanets[pveIndex].OnClickPlanet();
                        }
                    }
                }
                else if (this._currentPlanet.name.StartsWith("pvp"))
                {
                    // A pvp click returns right after the planet's own handler runs; if no planet
                    // has the name, the code falls through to the flight.
                    for (int i = 0, itemCount = this._pvpPlanets.Count; i < itemCount; i++)
                    {
                        if (this._currentPlanet.name == this._pvpPlanets[i].name)
                        {
                            this._pvpPlanets[i].OnClickPlanet();
                            return;
                        }
                    }
                }
                else if (this._currentPlanet.name.StartsWith("limit"))
                {
                    // Only the planet named exactly limit is checked; it is clicked and flown to
                    // only at EndTick, otherwise the selection is cleared.
                    if (this._currentPlanet.name == "limit")
                    {
                        if (PlayerManager.curLimitedTickState.tickState == PlayerManager.TickState.EndTick)
                        {
                            this._limitedPlanet.OnClickPlanet();
                        }
                        else
                        {
                            this._currentPlanet = null;
                            return;
                        }
                    }
                }
                else if (this._currentPlanet.name.StartsWith("reward"))
                {
                    // Reward planets handle their own click and never start a flight from here.
                    for (int i = 0, itemCount = this._rewardPlanets.Count; i < itemCount; i++)
                    {
                        if (this._rewardPlanets[i].name == this._currentPlanet.name)
                        {
                            this._rewardPlanets[i].OnClickPlanet();
                            return;
                        }
                    }
                }
                else if (this._currentPlanet.name.StartsWith("evp"))
                {
                    for (int i = 0, itemCount = _evpPlanets.Count; i < itemCount; i++)
                    {
                        if (_evpPlanets[i].name == _currentPlanet.name)
                        {
                            string evpStr = _currentPlanet.name.Substring("evp".Length);
                            int evpIndex = int.Parse(evpStr);
                            var evpState = PlayerManager.GetEVPState(evpIndex);
                            // Missions without a tick state, or not in the Enable state, stop
                            // here. Only an Enable mission, whose click starts the battle's scene,
                            // falls through to the flight after its click handler runs.
                            if (PlayerManager.evpMissionTickStateDic.ContainsKey(evpIndex))
                            {
                                _evpPlanets[i].OnClickPlanet();
                                if (evpState != PlayerManager.EVPState.Enable)
                                {
                                    _currentPlanet = null;
                                    return;
                                }
                            }
                            else
                            {
                                _currentPlanet = null;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Any other name is a star looked up by its collider name; a missing entry
                    // ends the click silently.
                    StarData starData = GameData.LoadStarDataByColliderName(_currentPlanet.name);
                    if (starData == null)
                    {
                        return;
                    }

                    int sceneID = starData.sceneID;
                    // A negative sceneID means the scene comes from the player's own star record;
                    // without that record the star counts as locked.
                    if (sceneID < 0)
                    {
                        PlayerStar playerStar = PlayerManager.mainPlayer.GetStar(starData.id);
                        if (playerStar != null)
                        {
                            sceneID = playerStar.sceneID;
                        }
                        else
                        {
                            Messages.Show("星球未解锁！（测试用，未加多语言）");
                            GameAudio.PlayByName("负面反馈");
                            return;
                        }
                    }

                    // A false result from ChangeScene puts the switch straight into ToPlanet.
                    if (!PlayerManager.mainPlayer.ChangeScene(starData.isMainPlanet, sceneID))
                    {
                        this._state = EState.ToPlanet;
                        isOperatePlanet = false;
                        GameAudio.PlayByName("星系切换");
                    }
                }

                // Shifts the nebula so the planet scene lines up with the clicked planet, then
                // records represent's position as the baseline that SetOffset measures from.
                this._ToSide();
                this._originalRepresentPosition = this._scene.represent.transform.position;
                this.SetEffectParent(this._cameraTransform);

                if (isOperatePlanet)
                {
                    if (this._scene != null)
                    {
                        // The planet camera stays frozen while the scene loads; ResetPlanetCamera
                        // unfreezes it after three seconds if OnLoaded has not done so.
                        this._scene.planetCamera.isFrozen = true;
                        this._scene.RegisterEvt("OnLoaded", this.OnSceneLoaded);
                        StartCoroutine("ResetPlanetCamera");
                    }
                }
                else
                {
                    this._effectGo.SetActive(true);
                    var controller = GameStory.GetController<HomeController>();
                    if (controller != null)
                    {
                        controller.TryGoHome();
                    }
                }

                // When a load is pending, listeners still see InGalaxy here; the ToPlanet state is
                // set in OnSceneLoaded.
                if (StateChangeHandler != null) StateChangeHandler(this._state, 0);
            }
        }

        /// <summary>
        /// Runs once for each load, since it unregisters itself. It unfreezes and disables the
        /// planet scene, realigns with SetOffset in case represent moved during loading, starts the
        /// ToPlanet flight and cancels the three-second fallback.
        /// </summary>
        protected void OnSceneLoaded()
        {
            if (this._scene != null)
            {
                this._scene.planetCamera.isFrozen = false;
                this._scene.isEnabled = false;
                this._scene.UnregisterEvt("OnLoaded", this.OnSceneLoaded);
            }

            this.SetOffset();

            this._effectGo.SetActive(true);
            this._state = EState.ToPlanet;
            GameAudio.PlayByName("星系切换");
            var controller = GameStory.GetController<HomeController>();
            if (controller != null)
            {
                controller.TryGoHome();
            }

            StopCoroutine("ResetPlanetCamera");
        }

        /// <summary>
        /// Projects the clicked planet to the screen, takes the world point at that screen spot at
        /// the scene depth, and moves galaxy, watchGalaxy and the camera by the gap from that point
        /// to represent. Afterwards represent shows on screen where the clicked planet was. Does
        /// nothing without a current planet.
        /// </summary>
        protected override void _ToSide()
        {
            if (this._currentPlanet == null) return;
            var sceenPos = GameInstance.cam3d.WorldToScreenPoint(this._currentPlanet.position);
            var offset = this._scene.represent.transform.position - GameInstance.cam3d.ScreenToWorldPoint(new Vector3(sceenPos.x, sceenPos.y,
                this.GetDistanceBetweenCameraAndScene()));

            galaxy.position += offset;
            watchGalaxy.position += offset;
            _cameraTransform.position += offset;
        }

        public void Reset()
        {
            // A switch made in this scene's Awake has not started yet: there is nothing to reset.
            if (this._scene == null) return;
            // Clears the drag flags and puts represent under the scene represent's local x and z,
            // keeping its own height; galaxy and watchGalaxy go back to their original local
            // positions.
            this._isPlanetDragged = false;
            this._isFirstTime = true;
            represent.localPosition = new Vector3(this._scene.represent.transform.localPosition.x, represent.localPosition.y, this._scene.represent.transform.localPosition.z) ;
            galaxy.localPosition = this._originalGalaxyPosition;
            watchGalaxy.localPosition = _originalWatchGalaxyPosition;
        }

        /// <summary>
        /// For the first three quarters of totalTime the effect faces represent; after that it is
        /// parked under this object and hidden. With totalTime 2 it hides from 1.5 seconds on.
        /// </summary>
        protected override void _ToGalaxy()
        {
            base._ToGalaxy();

            if (this._elapsedTime >= this.totalTime * 0.75f)
            {
                this.SetEffectParent(this.transform);
                this._effectGo.SetActive(false);
            }
            else
            {
                this._effectGo.transform.LookAt(this._scene.represent.positionRp);
            }
        }

        /// <summary>
        /// Same effect handling as _ToGalaxy, for the flight into the planet.
        /// </summary>
        protected override void _ToPlanet()
        {
            base._ToPlanet();

            if (this._elapsedTime >= this.totalTime * 0.75f)
            {
                this.SetEffectParent(this.transform);
                this._effectGo.SetActive(false);
            }
            else
            {
                this._effectGo.transform.LookAt(this._scene.represent.positionRp);
            }
        }

        /// <summary>
        /// Zeroing the local transform puts the effect at the origin of the new parent at unit
        /// scale.
        /// </summary>
        private void SetEffectParent(Transform parent)
        {
            _effectGo.transform.parent = parent;
            _effectGo.transform.localPosition = Vector3.zero;
            _effectGo.transform.localScale = Vector3.one;
            _effectGo.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// An index out of range gives the zero point; the screen point's z is dropped in the
        /// Vector2.
        /// </summary>
        public Vector2 GetPlanetScreenPoint(int index)
        {
            if (index >= 0 && index < planetTransforms.Length)
            {
                Transform planet = planetTransforms[index];
                return GameInstance.cam3d.WorldToScreenPoint(planet.position);
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Turns on or off every Rotate component that Init found among the children.
        /// </summary>
        public void SetRotateState(bool isEnable)
        {
            for (int i = 0, itemCount = _rotates.Length; i < itemCount; i++)
            {
                _rotates[i].enabled = isEnable;
            }
        }

        #region 大星云银河系界面共同部分

        /// <summary>
        /// Order matters: the effect and the fixed planets come first, then area lookups, the slot
        /// pool and the star slots, which the pvp, limit and EVP refresh calls after them depend
        /// on. The main planet's TweenScale is cached before any reward can fly.
        /// </summary>
        private void Init()
        {
            _effectGo = GameObject.Instantiate(effectPrefab) as GameObject;
            SetEffectParent(transform);
            _rotates = GetComponentsInChildren<Rotate>();
            // -1 means no newly opened area is biasing slot picks.
            _lastOpenAreaId = -1;
            _lastOpenAreaPlayerCount = 0;
            _pvePlanet = InstanceStarPrefab(PlanetTemplate, pveParent, "pve");
            _limitedPlanet = InstanceLimitStarPrefab(PlanetTemplate, limitedMissionParent, "limit");

            _openCount = PlayerManager.mainPlayer.AreaCount;
            _allAreaTransform = new List<Transform>();
            _areaOpens = new List<NebulaeSwitchArea>();
            // Every area gets a template instance, opened or not.
            for (int i = 0; i < areaCount; i++)
            {
                Transform areaTransform = TransformEx.Find(transform, "fengwo" + (i + 1));
                _allAreaTransform.Add(areaTransform);
                _areaOpens.Add(InstanceAreaPrefab(AreaTemplate, areaTransform, "fengwo" + (i + 1)));
            }
            // For each opened area the cover transform with the same name is hidden; an id without
            // area data is skipped.
            for (int i = 0; i < _openCount; i++)
            {
                AreaData openArea = GameData.LoadAreaData(PlayerManager.mainPlayer.GetAreaByIndex(i));
                if (openArea == null) continue;
                for (int j = 0; j < areaCount; j++)
                {
                    if (_allAreaTransform[j].name == openArea.name)
                    {
                        _allAreaTransform[j].gameObject.SetActive(false);
                        break;
                    }
                }
            }

            // The pool holds the slots of areas 2 to _openCount; area 1's slots 0 to 4 are never
            // drawn. With _openCount 3 the pool is 5 to 14.
            _allRandomIndex = new List<int>();
            for (int i = 1; i < _openCount; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    _allRandomIndex.Add(i * 5 + j);
                }
            }

            // Five slots per area in the same order as the pool, so a pool value indexes straight
            // into this list.
            _allStarTransform = new List<Transform>();
            for (int i = 0, itemCount = areaCount; i < itemCount; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    _allStarTransform.Add(TransformEx.Find(transform, ("fengwo" + (i + 1)) + "_" + (j + 1)));
                }
            }

            // The main planet's TweenScale target and duration are cached as the values every
            // pulse returns to.
            Transform mainPlanetTransform = null;
            foreach (var p in planetTransforms)
            {
                if (p.GetComponent<NebulaeSwitchPlanet>().isMain)
                {
                    mainPlanetTransform = p;
                    break;
                }
            }
            var tweenScale = mainPlanetTransform.GetComponent<TweenScale>();
            homeScaleDuration = tweenScale.duration;
            homeScaleTo = tweenScale.to;

            // Creates the pvp list and a planet for each enemy the skirmish already holds.
            UpdatePvpPlanet(null, null);
            CheckAreaCanOpen();
            RefreshLimitedMission();
            RefreshEVPMission();

            PlayerManager.SendNebulaeRequest();

            // The pve list is created last and starts empty.
            _pvePlanets = new List<NebulaeSwitchPlanet>();
        }

        #endregion

        #region 大星云界面

        /// <summary>
        /// Adds a planet for each skirmish enemy that has no planet named pvp plus its charid yet.
        /// Existing planets are matched on their _name field and none are removed here. The list is
        /// created even when there is no skirmish.
        /// </summary>
        private void UpdatePvpPlanet(object ob, EventArgs ar)
        {
            if (this._pvpPlanets == null)
            {
                this._pvpPlanets = new List<NebulaeSwitchPlanet>();
            }

            if (this._skirmish == null) return;

            var currentPlanets = new List<NebulaeSwitchPlanet>(this._pvpPlanets);

            for (int i = 0, itemCount = this._skirmish.enemyCount; i < itemCount; i++)
            {
                var brief = this._skirmish.GetEnemyByIndex(i);
                var hasPlanet = false;
                for (int j = 0, count = currentPlanets.Count; j < count; j++)
                {
                    if (currentPlanets[j]._name == "pvp" + brief.charid)
                    {
                        hasPlanet = true;
                        break;
                    }
                }

                if (!hasPlanet)
                {
                    this.AddPvpPlanet(brief, null);
                }
            }
        }

        /// <summary>
        /// A position of -1 means the enemy has no slot yet: one is drawn and reported to the
        /// skirmish. Otherwise the stored slot is taken out of the pool so it cannot be drawn
        /// again. An empty pool gives -1 and no planet.
        /// </summary>
        private void AddPvpPlanet(object ob, EventArgs ar)
        {
            var data = ob as ClientEnemyBrief;
            if (data == null) return;

            int position = data.position;
            if (position == -1)
            {
                position = RandomIndex();
                this._skirmish.SC_SetEnemyPositon(data.charid, position);
            }
            else
            {
                this._allRandomIndex.Remove(position);
            }

            if (position != -1)
                this._pvpPlanets.Add(InstanceStarPrefab(PlanetTemplate, this._allStarTransform[position], "pvp" + data.charid));
        }

        /// <summary>
        /// Destroys the first planet matching the enemy's charid and returns its slot to the pool,
        /// unless the slot is already there; the break matters, since RemoveAt shifts the list
        /// under the loop.
        /// </summary>
        private void DeletePvpPlanet(object ob, EventArgs ar)
        {
            var data = ob as ClientEnemyBrief;
            if (data == null)
            {
                return;
            }
            
            for (int i = 0, itemCount = this._pvpPlanets.Count; i < itemCount; i++)
            {
                if (this._pvpPlanets[i]._name == "pvp" + data.charid)
                {
                    this._pvpPlanets[i].OnDestroySelf();
                    this._pvpPlanets.RemoveAt(i);
                    if (!this._allRandomIndex.Contains(data.position))
                        this._allRandomIndex.Add(data.position);
                    break;
                }
            }
        }

        /// <summary>
        /// Places each reward item not seen before. A type 0 reward turns on the tail bias and adds
        /// one draw to it. The item is recorded before a slot is drawn, so an item that finds the
        /// pool empty gets no planet later either. Names take the form
        /// reward&lt;area&gt;_&lt;type&gt;.
        /// </summary>
        private void RefreshGemRewardPlanets()
        {
            var rewardInfos = PlayerManager.rewardList;
            for (int i = 0, count = rewardInfos.Count; i < count; i++)
            {
                var info = rewardInfos[i];
                if (createdRewardItem.IndexOf(info) < 0)
                {
                    createdRewardItem.Add(info);
                    if (info.type == 0)
                    {
                        _lastOpenAreaId = 1;
                        _lastOpenAreaPlayerCount++;
                    }
                    int position = RandomIndex();
                    if (position != -1)
                    {
                        info.SetPos(position);
                        var instance = InstanceRewardPrefab(
                            PlanetTemplate, 
                            this._allStarTransform[position], 
                            "reward" + info.area + "_" + info.type, 
                            info);
                        _rewardPlanets.Add(instance);
                    }
                }
            }
        }

        /// <summary>
        /// The limited-mission planet shows only while a mission id exists and its task is not
        /// completed.
        /// </summary>
        private void RefreshLimitedMission()
        {
            int limitedMissionID = PlayerManager.GetLimitedMissionID();
            if (limitedMissionID != -1 && !PlayerManager.IsProcessingTaskCompleted(limitedMissionID))
            {
                // 星云上这个星球的颜色表示任务是否可交付
                bool isEndTick = PlayerManager.curLimitedTickState.tickState == PlayerManager.TickState.EndTick;
                Color col = isEndTick ? new Color(1, 1, 1) : new Color(0.43f, 0.43f, 0.43f);
                _limitedPlanet.SetPlanetColor(col);

                _limitedPlanet.gameObject.SetActive(true);
            }
            else
            {
                _limitedPlanet.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Refreshes the tick states first, because GetEVPState and the click checks in ToPlanet
        /// read them. index pairs the visited mission with _evpPlanets[index], so it relies on
        /// ForEachEVPMissionData visiting missions in the same order every call.
        /// </summary>
        private void RefreshEVPMission()
        {
            PlayerManager.SetEVPMissionTickState();

            if (_evpPlanets == null) _evpPlanets = new List<NebulaeSwitchPlanet>();
            int index = 0;
            GameData.ForEachEVPMissionData((data) =>
            {
                int evpID = data.id;
                if (createdEVPIDs.IndexOf(evpID) < 0)
                {
                    createdEVPIDs.Add(evpID);
                    Transform starTransform = null; ;

                    // Every EVP planet goes under slot 2, fengwo1_3, which lies outside the pool,
                    // so no pvp or reward planet is ever placed there.
                    starTransform = _allStarTransform[2];

                    var instance = InstanceEVPStarPrefab(PlanetTemplate, starTransform, "evp" + evpID);
                    _evpPlanets.Add(instance);
                }

                var isSystemUnlock = PlayerManager.IsSystemUnlock(90000016);   // 评测系统ID
                if (isSystemUnlock)
                {
                    // While the system is unlocked, an enabled mission is bright and a disabled
                    // one grey; while it is locked the planet is hidden.
                    var isEVPEnabled = PlayerManager.GetEVPState(evpID) != PlayerManager.EVPState.Disable;
                    Color col = isEVPEnabled ? new Color(1, 1, 1) : new Color(0.43f, 0.43f, 0.43f);
                    _evpPlanets[index].SetPlanetColor(col);
                }
                _evpPlanets[index].gameObject.SetActive(isSystemUnlock);
				index++;
            });
        }

        /// <summary>
        /// Clones the template, names it and places it at the parent's origin at unit scale. Of the
        /// planet variants only this one calls OnShowSelf; the EVP and limit variants leave that
        /// out, and the reward variant also registers the reward item.
        /// </summary>
        private NebulaeSwitchPlanet InstanceStarPrefab(NebulaeSwitchPlanet star, Transform parent, string name)
        {
            NebulaeSwitchPlanet instance = GameObject.Instantiate(star) as NebulaeSwitchPlanet;
            instance.gameObject.SetActive(true);
            instance.name = name;
            instance.SetPlanetInfo(name);
            instance.OnShowSelf();
            // SetParent keeps the world position, so the local reset after it is what actually
            // snaps the planet onto the slot.
            instance.transform.SetParent(parent);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.localRotation = Quaternion.identity;
            return instance;
        }

        private NebulaeSwitchPlanet InstanceEVPStarPrefab(NebulaeSwitchPlanet star, Transform parent, string name)
        {
            NebulaeSwitchPlanet instance = GameObject.Instantiate(star) as NebulaeSwitchPlanet;
            instance.gameObject.SetActive(true);
            instance.name = name;
            instance.SetPlanetInfo(name);
            instance.transform.SetParent(parent);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.localRotation = Quaternion.identity;
            return instance;
        }

        private NebulaeSwitchPlanet InstanceLimitStarPrefab(NebulaeSwitchPlanet star, Transform parent, string name)
        {
            NebulaeSwitchPlanet instance = GameObject.Instantiate(star) as NebulaeSwitchPlanet;
            instance.gameObject.SetActive(true);
            instance.name = name;
            instance.SetPlanetInfo(name);
            instance.transform.SetParent(parent);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.localRotation = Quaternion.identity;
            return instance;
        }

        /// <summary>
        /// The game object is mapped to its reward item before it is returned, which
        /// HandleOnGetReward and TestFly depend on.
        /// </summary>
        private NebulaeSwitchPlanet InstanceRewardPrefab(NebulaeSwitchPlanet star, Transform parent, string name, PlayerManager.RewardItem rewardItem)
        {
            NebulaeSwitchPlanet instance = GameObject.Instantiate(star) as NebulaeSwitchPlanet;
            instance.gameObject.SetActive(true);
            obj2RewardItems.Add(instance.gameObject, rewardItem);
            instance.name = name;
            instance.SetPlanetInfo(name);
            instance.transform.SetParent(parent);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.localRotation = Quaternion.identity;
            return instance;
        }

        /// <summary>
        /// SetInfo runs after parenting, so the area is already placed when it receives its name.
        /// </summary>
        private NebulaeSwitchArea InstanceAreaPrefab(NebulaeSwitchArea area, Transform parent, string name)
        {
            NebulaeSwitchArea instance = GameObject.Instantiate(area) as NebulaeSwitchArea;
            instance.gameObject.SetActive(true);
            instance.transform.SetParent(parent);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.localRotation = Quaternion.identity;
            instance.SetInfo(name);
            return instance;
        }

        /// <summary>
        /// 随机位置索引
        /// </summary>
        /// <returns></returns>
        private int RandomIndex()
        {
            // Returns -1 when the pool is empty. In tail mode the draw covers the last
            // _lastOpenAreaPlayerCount entries: with 20 entries and a count of 5 it is Range(15,
            // 20), and the count drops to 4. Once the count reaches 0 the bias ends. The chosen
            // entry is removed, so no slot is handed out twice.
            int returnIndex = -1;
            if (_allRandomIndex.Count > 0)
            {
                int lastIndex = -1;
                if (_lastOpenAreaId != -1 && _lastOpenAreaPlayerCount > 0)
                {
                    lastIndex = UnityEngine.Random.Range(_allRandomIndex.Count - _lastOpenAreaPlayerCount, _allRandomIndex.Count);
                    _lastOpenAreaPlayerCount--;
                    if (_lastOpenAreaPlayerCount == 0)
                    {
                        _lastOpenAreaId = -1;
                    }
                }
                else
                {
                    lastIndex = UnityEngine.Random.Range(0, _allRandomIndex.Count);
                }

                if (lastIndex != -1)
                {
                    returnIndex = _allRandomIndex[lastIndex];
                    _allRandomIndex.RemoveAt(lastIndex);
                }
            }

            return returnIndex;
        }

        /// <summary>
        /// Checks run in order: the previous selection is untinted, then the player needs a star,
        /// area data and the open condition; only then is the area selected and tinted. The level
        /// and resource checks come after that, so an area can stay tinted while the click is
        /// refused. A lacking resource opens the top-up dialog; otherwise the confirm dialog opens.
        /// </summary>
        private void OnClickArea(Transform area)
        {
            if (_lastSelectArae != null)
            {
                ChangeShaderColor(_lastSelectArae, fromColor);
            }

            if (!PlayerManager.mainPlayer.HaveStar())
            {
                Messages.Show(StringProvider.LoadString("ui", "大星云界面", "@请开启副星"));
                GameAudio.PlayByName("负面反馈");
                return;
            }

            AreaData data = GameData.LoadAreaDataByName(area.name);
            if (data == null)
                return;

            if (!PlayerManager.mainPlayer.CheckAraeOpen(data.condition))
            {
                Messages.Show(StringProvider.LoadString("ui", "大星云界面", "@区域不符合开放条件"));
                GameAudio.PlayByName("负面反馈");
                return;
            }

            _lastSelectArae = area;
            ChangeShaderColor(area, toColor);

            if (PlayerManager.mainPlayer.level < data.level)
            {
                Messages.Show(String.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), data.level));
                GameAudio.PlayByName("负面反馈");
                return;
            }

            bool isSufficient = true;
            _source.Clear();
            bool isCapOverflow = false;
            foreach (var item in data.openMaterial)
            {
                int resource = PlayerManager.mainPlayer.GetResource(item.Key);
                if (resource < item.Value)
                {
                    isSufficient = false;
                    // The dialog gets the missing amount: needing 500 with 320 held records 180.
                    _source.Add(new ClientKeyValue() { key = item.Key, value = item.Value - resource });
                }

                // Refused when any material needs more than the player can store, even if enough
                // is held.
                if (!isCapOverflow)
                {
                    isCapOverflow = PlayerManager.mainPlayer.GetResourceToplimit(item.Key) < item.Value;
                }
            }

            if (isCapOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                GameAudio.PlayByName("负面反馈");
                return;
            }

            if (!isSufficient)
            {
                var proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    SetRichUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetRichUIInfo;
                }
            }
            else
            {
                this.ConfirmOpenArea(null, null);
            }
        }

        /// <summary>
        /// Configures the confirm dialog now if it exists, or once its asset has been instanced.
        /// </summary>
        private void ConfirmOpenArea(object ob, EventArgs ar)
        {
            var proxy = UIManager.LoadProxy("二级确认界面");
            if (proxy.isInstanced)
            {
                SetTwoConfirmUIInfo(proxy, EventArgs.Empty);
            }
            else
            {
                proxy.AssetInstanced += SetTwoConfirmUIInfo;
            }
        }

        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            var proxy = sender as UIProxy;
            if (proxy == null) return;

            var ui = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (ui != null)
            {
                // 确定开启星云
                ui._title = StringProvider.LoadString("ui", "大星云界面", "@确定开启星云");
                ui.ConfirmHandle += OnConfirmHandler;
            }
        }

        /// <summary>
        /// Both dialogs confirm through here. The area comes from _lastSelectArae's name, and
        /// afterwards five slots from _openCount*5 are added to the pool, using _openCount as it is
        /// at that moment: with 3 that adds 15 to 19, the slots of fengwo4.
        /// </summary>
        private void OnConfirmHandler(object sender, EventArgs args)
        {
            AreaData data = GameData.LoadAreaDataByName(_lastSelectArae.name);
            if (data == null)
                return;

            OpenArae(data);
            for (int i = 0; i < 5; i++)
            {
                _allRandomIndex.Add(_openCount * 5 + i);
            }
        }

        /// <summary>
        /// Hands the lacking-resource list to the dialog; confirming it runs the same handler as
        /// the confirm dialog.
        /// </summary>
        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null) return;

            var ui = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (ui != null)
            {
                ui.SetLackSourceInfo(_source);
                ui._content = StringProvider.LoadString("ui", "秒钻界面", "@秒合成装备资源");
                ui.ConfirmHandle += OnConfirmHandler;
            }
        }

        /// <summary>
        /// Sends the open and a fresh nebula request, then turns on the tail bias for data.num
        /// draws, which target the slots OnConfirmHandler appends right after this call.
        /// </summary>
        private void OpenArae(AreaData data)
        {
            PlayerManager.mainPlayer.SC_OpenArea(data.id);
            PlayerManager.SendNebulaeRequest();
            _lastOpenAreaId = data.id;
            _lastOpenAreaPlayerCount += data.num;
        }

        #endregion

        #region 大星云界面中处理界面开启效果

        /// <summary>
        /// Sets the tint on every material of the area's renderer; an area without a renderer is
        /// left as it is.
        /// </summary>
        private void ChangeShaderColor(Transform area, Color to)
        {
            Renderer render = area.GetComponent<Renderer>();
            if (render == null)
            {
                return;
            }

            for (int i = 0, itemCount = render.materials.Length; i < itemCount; i++)
            {
                render.materials[i].SetColor(ShaderEx.TintColorID, to);
            }
        }

        /// <summary>
        /// Called when the server reports an opened area. The one shared effect object is moved to
        /// the matching area's parent, at data.position, and switched off then on so it plays
        /// again. The area's cover is hidden, and every area, matched or not, refreshes its info.
        /// The sound plays even when no name matches.
        /// </summary>
        private void OpenAreaHandler(int id)
        {
            AreaData data = GameData.LoadAreaData(id);
            if (data == null)
                return;
            _openCount = PlayerManager.mainPlayer.AreaCount;
            for (int i = 0; i < areaCount; i++)
            {
                if (_allAreaTransform[i].name == data.name)
                {
                    if (_openAreaEffectGo == null)
                    {
                        _openAreaEffectGo = GameObject.Instantiate(this.openAreaEffectGo) as GameObject;
                    }
                    _openAreaEffectGo.transform.SetParent(_allAreaTransform[i].parent);
                    _openAreaEffectGo.transform.localPosition = data.position;
                    _openAreaEffectGo.SetActive(false);
                    _openAreaEffectGo.SetActive(true);
                    _allAreaTransform[i].gameObject.SetActive(false);
                }
                _areaOpens[i].UpdataInfo();
            }

            GameAudio.PlayByName("大星空区域解锁");
        }

        #endregion

        #region 银河系界面

        /// <summary>
        /// When the skirmish detail arrives while in the nebula and GameStory.StartSkirmish
        /// succeeds, this does the same pre-load steps as ToPlanet, using _currentPlanet from the
        /// earlier pvp click; the flight then starts in OnSceneLoaded.
        /// </summary>
        private void GetDetailEnemyHandler(object ob, EventArgs ar)
        {
            if (this._state == EState.InGalaxy && GameStory.StartSkirmish())
            {
                this._ToSide();
                this._originalRepresentPosition = this._scene.represent.transform.position;
                this.SetEffectParent(_cameraTransform);

                if (this._scene != null)
                {
                    this._scene.planetCamera.isFrozen = true;
                    this._scene.RegisterEvt("OnLoaded", this.OnSceneLoaded);
                    StartCoroutine("ResetPlanetCamera");
                }

                if (StateChangeHandler != null) StateChangeHandler(this._state, 0);
            }
        }

        /// <summary>
        /// Fallback unfreeze after three seconds; it is started by name so OnSceneLoaded can stop
        /// it by name.
        /// </summary>
        private IEnumerator ResetPlanetCamera()
        {
            yield return new WaitForSeconds(3);
            if (_scene != null) _scene.planetCamera.isFrozen = false;
        }

        #endregion

        #region 银河系界面

        /// <summary>
        /// Stops the previous area breath coroutine first, so only one area breathes. The breath
        /// goes to the first area that is unopened, allowed, level-reached and affordable.
        /// </summary>
        private void CheckAreaCanOpen()
        {
            // Stopping the old coroutine first keeps a single area breathing at a time.
            if (areaBreathCoroutine != null)
            {
                StopCoroutine(areaBreathCoroutine);
                areaBreathCoroutine = null;
            }
            for (int i = 0, itemCount = _allAreaTransform.Count; i < itemCount; i++)
            {
                AreaData data = GameData.LoadAreaDataByName(_allAreaTransform[i].name);
                if (data == null)
                {
                    continue;
                }

                // Areas that are already open are skipped.
                if (PlayerManager.mainPlayer.CheckAraeOpen(data.id))
                {
                    continue;
                }

                // The area's prerequisite condition must be open before it can be hinted.
                if (!PlayerManager.mainPlayer.CheckAraeOpen(data.condition))
                {
                    continue;
                }

                if (PlayerManager.mainPlayer.level < data.level)
                {
                    continue;
                }

                // All opening materials must be held in full; the storage cap is not checked here.
                bool isSufficient = true;
                foreach (var item in data.openMaterial)
                {
                    int resource = PlayerManager.mainPlayer.GetResource(item.Key);
                    if (resource < item.Value)
                    {
                        isSufficient = false;
                        break;
                    }
                }

                if (!isSufficient)
                {
                    continue;
                }

                areaBreathCoroutine = StartCoroutine(PlayAreaBreathEffect(_allAreaTransform[i]));
                break;
            }
        }

        /// <summary>
        /// progress moves by deltaTime toward 1 and back toward 0, and the alpha of toColor follows
        /// it between 0.5 and 1, so one full swing takes about two seconds. Lerp clamps, so a
        /// slight overshoot before the direction flips keeps the alpha in range. It runs until
        /// stopped and ends at once when the area has no renderer.
        /// </summary>
        private IEnumerator PlayAreaBreathEffect(Transform area)
        {
            Renderer render = area.GetComponent<Renderer>();
            if (render != null)
            {
                Material[] matArray = render.materials;
                float progress = 0;
                int speed = 1; //1或-1
                while (true)
                {
                    progress += speed * Time.deltaTime;
                    var to = this.toColor; to.a = Mathf.Lerp(0.5f, 1, progress);
                    //设置颜色,图片加上颜色
                    for (int i = 0, itemCount = matArray.Length; i < itemCount; i++)
                    {
                        matArray[i].SetColor(ShaderEx.TintColorID, to);
                    }
                    // Waits one frame between color updates.
                    yield return 1;
                    if (progress <= 0 || progress >= 1)
                    {
                        speed *= -1;
                    }
                }
            }
        }

        #endregion

        #region 银河系界面

        /// <summary>
        /// The arguments are ignored; any resource change re-runs the whole check.
        /// </summary>
        private void resource_ValueChanged(int type, int form, int after)
        {
            this.CheckAreaCanOpen();
        }

        /// <summary>
        /// On reaching the nebula with more than one area open, the nebula UI is loaded unless it
        /// is already present.
        /// </summary>
        private void OnStateChange(EState state, float progress)
        {
            switch (state)
            {
                case EState.InGalaxy:
                    if (PlayerManager.mainPlayer.AreaCount > 1 && UIManager.Find("大星空界面") == null)
                    {
                        UIManager.Load<UIProxy>("大星空界面");
                    }
                    break;
            }

        }

        /// <summary>
        /// Fakes a collected reward of 100 for one resource key on a reward planet. The planet must
        /// still be in obj2RewardItems, or the dictionary lookup throws.
        /// </summary>
        public void TestFly(NebulaeSwitchPlanet planet, int resource)
        {
            List<ClientKeyValue> keyValues = new List<ClientKeyValue>();
            ClientKeyValue keyValue = new ClientKeyValue();
            keyValue.key = resource;
            keyValue.value = 100;
            keyValues.Add(keyValue);
            PlayerManager.RewardItem reward = obj2RewardItems[planet.gameObject];
            HandleOnGetReward(reward, keyValues);
        }

        /// <summary>
        /// Finds the main planet and the reward planet whose item equals rewardItem. For each
        /// reward key it shows a text after one second, spawns up to ten fly effects toward the
        /// main planet and pulses the main planet's scale. Afterwards the slot returns to the pool
        /// and the item and planet leave every tracking list.
        /// </summary>
        private void HandleOnGetReward(PlayerManager.RewardItem rewardItem, List<ClientKeyValue> keyValues)
        {
            //需要主星图标
            if (changeHomeScaleCoroutine != null)
            {
                this.StopCoroutine(changeHomeScaleCoroutine);
            }
            int limitFlyCount = 10;
            Transform mainPlanetTransform = null;
            foreach (var p in planetTransforms)
            {
                if (p.GetComponent<NebulaeSwitchPlanet>().isMain)
                {
                    mainPlanetTransform = p;
                    break;
                }
            }
            var tweenScale = mainPlanetTransform.GetComponent<TweenScale>();
            Transform starTransform = null;
            for (int i = 0, count = _rewardPlanets.Count; i < count; i++)
            {
                var go = _rewardPlanets[i].gameObject;
                if (obj2RewardItems.ContainsKey(go))
                {
                    if (obj2RewardItems[go].Equals(rewardItem))
                    {
                        starTransform = go.transform;
                        break;
                    }
                }
            }
            for (int i = 0, count = keyValues.Count; i < count; i++)
            {
                GameObject pref = null;
                var scale = new Vector3(1, 1, 1);
                // Key 303 uses the gem effect at five times scale, key 401 uses the exp effect at
                // unit scale.
                switch ((int)keyValues[i].key)
                {
                    //秒钻
                    case 303:
                        pref = rewardGemEffectGo;
                        scale = new Vector3(5, 5, 5);
                        break;
                    //经验
                    case 401:
                        pref = rewardExpEffectGo;
                        break;
                }
                int rewardAmount = (int)keyValues[i].value;
                StartCoroutine(ShowReward((int)keyValues[i].key, rewardAmount, starTransform.parent, 1f));
                // The text shows the full amount, but at most ten effects fly: 25 becomes 10, with
                // start offsets from 0 to 0.9 seconds in steps of 0.1.
                rewardAmount = rewardAmount > limitFlyCount ? limitFlyCount : rewardAmount;
                var goList = new List<GameObject>();
                for (int j = 0; j < rewardAmount; j++)
                {
                    var go = GameObject.Instantiate(pref) as GameObject;
                    // Parenting to the star without keeping the world position puts the effect on
                    // the star; reparenting to the star's parent while keeping it leaves the
                    // effect there without following the star.
                    go.transform.SetParent(starTransform, false);
                    go.transform.SetParent(starTransform.parent, true);
                    go.transform.localScale = scale;
                    go.gameObject.SetActive(false);
                    goList.Add(go);
                    var nebulaeFlyEffect = go.AddComponent<NebulaeFlyEffect>();
                    nebulaeFlyEffect.Init(0.7f, 0.1f * j, mainPlanetTransform);
                }
                // The fly objects stay inactive for the first 0.5 seconds, then appear together.
                StartCoroutine(DelayShow(0.5f, goList));
                //第0.7秒开始变大星图标 变大到1.5倍 再变回来
                changeHomeScaleCoroutine = StartCoroutine(ChangeHomeScale(tweenScale, 0.7f, (rewardAmount - 1) * 0.1f, homeScaleDuration, homeScaleTo));
            }
            var starGo = starTransform.gameObject;
            var nebulaeSwitchPlanet = starGo.GetComponent<NebulaeSwitchPlanet>();
            // rewardItem.pos is the slot given by SetPos in RefreshGemRewardPlanets, so it goes
            // back to the pool.
            _allRandomIndex.Add(rewardItem.pos);
            createdRewardItem.Remove(rewardItem);
            _rewardPlanets.Remove(nebulaeSwitchPlanet);
            obj2RewardItems.Remove(starGo);
        }
        /// <summary>
        /// Waits, then activates every object in the list in one frame.
        /// </summary>
        private IEnumerator DelayShow(float delayTime, List<GameObject> objs)
        {
            yield return new WaitForSeconds(delayTime);
            for (int i = 0, count = objs.Count; i < count; i++)
            {
                objs[i].SetActive(true);
            }
        }

        /// <summary>
        /// Grows the tween target to 1.5 times in 0.2 seconds, holds for the given duration, then
        /// restores the cached target and duration; since the originals are passed in, an
        /// interrupted pulse still restores the true values.
        /// </summary>
        private IEnumerator ChangeHomeScale(TweenScale tween, float delayTime, float duration, float prevDuration, Vector3 prevScale)
        {
            yield return new WaitForSeconds(delayTime);
            tween.to = prevScale * 1.5f;
            tween.duration = 0.2f;
            yield return new WaitForSeconds(duration);
            tween.to = prevScale;
            tween.duration = prevDuration;
        }

        /// <summary>
        /// After the delay it creates a rewardText child under the target and loads the text asset
        /// into it. The text gets a tiny scale, a small forward offset and a 180 degree turn, and
        /// Init receives a point 0.15 above that offset.
        /// </summary>
        private IEnumerator ShowReward(int rewardKey, int rewardAmount, Transform targetPlanet, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            var goProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("rewardText"
                              , targetPlanet), "terrain/star/RewardText", ME.Assets.Asset.PriorityValue(true));
            var rewardText = goProxy.GetComponentInChildren<NebulaeRewardText>(true);
            var trans = rewardText.GetComponent<RectTransform>();
            trans.localScale = new Vector3(0.003f, 0.003f, 0.003f);
            trans.localPosition = new Vector3(0, 0, 0.01f);
            trans.localEulerAngles = new Vector3(0, -180f, 0);
            rewardText.Init(rewardKey, rewardAmount, trans.localPosition + new Vector3(0, 0.15f, 0));
        }

        #endregion
    }
}
