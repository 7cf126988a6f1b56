/*
 * Runs the friend territory galaxy view. While the whole galaxy is shown, it handles clicks on
 * planets and tilts the galaxy on drag. It also moves between the galaxy view and a single planet.
 * Clicking an unlocked planet that is not the main one calls ToPlanet. For such a planet, ToPlanet
 * asks PlayerManager for battle details and the move resumes in HandleOnFriendMatch when that
 * event fires. The main planet starts the move at once. Both paths shift galaxy, watchGalaxy and
 * the camera so the planet lines up with the scene's represent object. They then wait for the
 * scene's "OnLoaded" event, and OnSceneLoaded switches the state to ToPlanet. One effect object is
 * moved between this transform and the camera during each move, and is hidden once 75% of
 * totalTime has passed.
 */
using ME.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.Entity
{
    /// <summary>
    /// 好友领地星系逻辑。
    /// </summary>
    public class FriendGalaxySwitch : SwitchBase
    {
        /// <summary>
        /// Raised with this object as sender and null args every time isAssignBoss is set, even
        /// when the value does not change.
        /// </summary>
        public System.EventHandler AssignBossHandler;

        /// <summary>
        /// Read by ToGalaxy to refresh each non-main planet, and indexed by GetPlanetScreenPoint.
        /// </summary>
        public FriendGalaxySwitchPlanet[] planets;
        public GameObject effectPrefab;
        private bool _isAssignBoss;
        /// <summary>
        /// Set to true by ToPlanet, so the first drag on a planet calls CalculateParams once before
        /// the flag is cleared.
        /// </summary>
        private bool _isFirstTime = true;
        private GameObject _effectGo;
        private Media.Helper.Rotate[] _rotates;
        /// <summary>
        /// Taken at Start so each drag applies the whole accumulated delta to the same base
        /// rotation, rather than adding to the last frame's rotation.
        /// </summary>
        private Quaternion _originalGalaxyRotation;
        /// <summary>
        /// Accumulated Euler tilt in degrees: x is clamped to -5..68 and z is not bounded.
        /// </summary>
        private Vector3 _galaxyRotationDelta = Vector3.zero;
        /// <summary>
        /// Set by a drag while on a planet, so ToGalaxy knows to realign with SetOffset before
        /// leaving.
        /// </summary>
        private bool _isPlanetDragged;
        /// <summary>
        /// One-element buffer, so RaycastNonAlloc stores at most one hit and allocates nothing per
        /// click.
        /// </summary>
        private RaycastHit[] _hitInfos;

        public override ESoundFlags soundFlags
        {
            get
            {
                return ESoundFlags.Universe;
            }
        }

        public bool isAssignBoss
        {
            get{ return _isAssignBoss;}
            set
            {
                _isAssignBoss = value;

                if(AssignBossHandler != null)
                {
                    AssignBossHandler(this, null);
                }
            }
        }

        protected override void Start()
        {
            base.Start();

            _originalGalaxyRotation = galaxy.localRotation;

            // The effect is created once and parked at this transform's origin until a move
            // starts.
            _effectGo = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
            SetEffectParent(transform);

            _rotates = GetComponentsInChildren<Media.Helper.Rotate>();
            _hitInfos = new RaycastHit[1];

            // Static event: OnDestroy removes this handler so it stops firing into a destroyed
            // object.
            PlayerManager.GetFriendBattleDetailHandler += HandleOnFriendMatch;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if(_scene != null)
            {
                _scene.UnregisterEvt("OnLoaded", OnFirstSceneLoaded);
                _scene.UnregisterEvt("OnLoaded", OnSceneLoaded);
            }

            PlayerManager.GetFriendBattleDetailHandler -= HandleOnFriendMatch;
        }

        /// <summary>
        /// Returns true when the input is used: a hit while in the galaxy, or any click during a
        /// move. It returns false when nothing is hit, or in any other state.
        /// </summary>
        public bool OnRaycast(Ray ray)
        {
            switch (_state)
            {
                case EState.InGalaxy:

                    if (Physics.RaycastNonAlloc(ray, _hitInfos) > 0)
                    {
                        RaycastHit raycastHitInfo = _hitInfos[0];
                        if (raycastHitInfo.collider != null)
                        {
                            FriendGalaxySwitchPlanet planet = raycastHitInfo.transform.GetComponentInParent<FriendGalaxySwitchPlanet>();
                            // Star data is looked up by the planet object's name, so data is null
                            // when no planet component is found.
                            Scene.StarData data = planet != null ? GameData.LoadStarDataByColliderName(planet.name) : null;

                            bool isUnlocked = false;
                            // The unlock flag comes from the first friendStarInfos entry whose
                            // starid matches. It stays false when there is no data or no entry.
                            for(int i = 0, count = PlayerManager.friendStarInfos.Count; i < count; ++i)
                            {
                                if(data != null && PlayerManager.friendStarInfos[i].starid == data.id)
                                {
                                    isUnlocked = PlayerManager.friendStarInfos[i].unlocked == 1;
                                    break;
                                }
                            }

                            // Clicks on the main planet or a locked one still count as used
                            // (return true) but start no move.
                            if(isUnlocked && planet != null && !planet.isMain)
                            {
                                GameAudio.PlayByName("按键类/boss头像按键");
                                ToPlanet(planet.transform);
                            }
                            
                        }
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
        /// Returns false only while on a planet, so the drag is passed on there. Drags during a
        /// move are used and ignored.
        /// </summary>
        public bool OnDragProcess(PointerEventData eventData)
        {
            switch (state)
            {
                case EState.ToGalaxy:
                case EState.ToPlanet:
                    return true;

                case EState.InGalaxy:
                    // 0.1 degree per pixel: vertical drag tilts about x and horizontal drag turns
                    // about z. Example: x at 0, dragging down 700 px gives 70, which is clamped to
                    // 68.
                    _galaxyRotationDelta.x -= eventData.delta.y * 0.1f;
                    _galaxyRotationDelta.z += eventData.delta.x * 0.1f;

                    _galaxyRotationDelta.x = Mathf.Clamp(_galaxyRotationDelta.x, -5f, 68f);
                    galaxy.localRotation = _originalGalaxyRotation * Quaternion.Euler(_galaxyRotationDelta);
                    return true;

                case EState.OnPlanet:
                    if (_isFirstTime)
                    {
                        CalculateParams();
                        _isFirstTime = false;
                    }
                    _isPlanetDragged = true;
                    return false;
            }

            return true;
        }

        protected override float GetDistanceBetweenCameraAndScene()
        {
            // Fixed depth that _ToSide uses to put the chosen planet back into world space.
            return 422.4166f;
        }

        /// <summary>
        /// Moves galaxy, watchGalaxy and the camera by how far represent has moved since
        /// _originalRepresentPosition was recorded, so all three keep their placement relative to
        /// it.
        /// </summary>
        protected override void SetOffset()
        {
            Vector3 offset = _scene.represent.transform.position - _originalRepresentPosition;
            galaxy.position += offset;
            watchGalaxy.position += offset;
            _cameraTransform.position += offset;

            
        }

        /// <summary>
        /// Acts only from OnPlanet. In any other state only the base call runs.
        /// </summary>
        public override void ToGalaxy()
        {
            base.ToGalaxy();

            if (_state == EState.OnPlanet)
            {
                // After a drag on the planet, realign with represent's current position. Clearing
                // the flag stops the offset being applied twice.
                if (_isPlanetDragged)
                {
                    SetOffset();
                    _isPlanetDragged = false;
                }

                CalculateParams();
                // Restarts the child Rotate components that ToPlanet stopped.
                SetRotateState(true);
                SetEffectParent(_cameraTransform);
                _effectGo.gameObject.SetActive(true);

                _state = EState.ToGalaxy;

                GameAudio.Push(this);

                if(StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 0);
                }

                // Rebuilds each non-main planet's look (model or lock) from the latest friend star
                // info.
                for(int i = 0, count = planets.Length; i < count; ++i)
                {
                    if(!planets[i].isMain)
                    {
                        planets[i].SetFriendPepresent();
                    }
                }

                UIManager.Load<UIProxy>("好友领地Boss界面");
            }
        }

        /// <summary>
        /// Acts only from InGalaxy. _isFirstTime is reset so the next drag on this planet calls
        /// CalculateParams again.
        /// </summary>
        public override void ToPlanet(Transform planet)
        {
            base.ToPlanet(planet);

            if(_state == EState.InGalaxy)
            {
                _isFirstTime = true;

                _elapsedTime = 0;
                _currentPlanet = planet;

                Scene.StarData data = GameData.LoadStarDataByColliderName(_currentPlanet.name);
                // For a non-main star, only the battle-detail request is sent. The move goes on in
                // HandleOnFriendMatch when PlayerManager raises GetFriendBattleDetailHandler.
                if(!data.isMainPlanet)
                {
                    int starID = data.id;
                    PlayerManager.SC_GetFriendBattleDetail(PlayerManager.nowVisitingFriendID, starID);                  
                    return;
                }

                GameStory.StartHome();
                _ToSide();

                // Recorded after _ToSide so that SetOffset later measures only movement that
                // happens after the alignment.
                _originalRepresentPosition = _scene.represent.transform.position;

                SetRotateState(false);
                SetEffectParent(_cameraTransform);

                if (_scene != null)
                {
                    _scene.planetCamera.isFrozen = true;
                    _scene.RegisterEvt("OnLoaded", OnSceneLoaded);
                }

                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 0);
                }
            }
        }

        /// <summary>
        /// Finishes the move that ToPlanet began for a non-main star. The sender must be a boxed
        /// int friend ID, because the cast throws on anything else.
        /// </summary>
        private void HandleOnFriendMatch(object ob, EventArgs ar)
        {
            int friendID = (int)ob;
            GameStory.TestStartVisit(friendID);
            _ToSide();

            _originalRepresentPosition = _scene.represent.transform.position;

            SetRotateState(false);
            SetEffectParent(_cameraTransform);

            if (_scene != null)
            {
                _scene.planetCamera.isFrozen = true;
                _scene.RegisterEvt("OnLoaded", OnSceneLoaded);
            }

            if (StateChangeHandler != null)
            {
                StateChangeHandler(_state, 0);
            }
        }

        /// <summary>
        /// Passes the current planet's star id to a DeputyStarUnlockUI under the given UIProxy. It
        /// does nothing if the sender is not a UIProxy, has no such child, or the star data is
        /// missing.
        /// </summary>
        private void OnUnlockUIOpen(object ob, EventArgs ar)
        {
            var deputyStarUnlockUi = ob as UIProxy;
            if (deputyStarUnlockUi == null)
            {
                return;
            }

            var deputyStarUnlockUI = deputyStarUnlockUi.GetComponentInChildren<DeputyStarUnlockUI>();
            if(deputyStarUnlockUI != null)
            {
                var data = GameData.LoadStarDataByColliderName(_currentPlanet.name);
                if (data == null)
                {
                    return;
                }
                deputyStarUnlockUI.SetStarInfo(data.id);
            }
        }

        /// <summary>
        /// Unregisters itself, so each registration completes the move only once. It unfreezes the
        /// planet camera, disables the scene, realigns, and starts the ToPlanet phase.
        /// </summary>
        private void OnSceneLoaded()
        {
            if(_scene != null)
            {
                _scene.planetCamera.isFrozen = false;
                _scene.isEnabled = false;
                _scene.UnregisterEvt("OnLoaded", OnSceneLoaded);
            }

            SetOffset();

            _effectGo.SetActive(true);
            _state = EState.ToPlanet;

            GameAudio.PlayByName("星系切换");
        }

        /// <summary>
        /// Projects the planet to the screen, then back to world space at the fixed depth along the
        /// same screen point. It moves galaxy, watchGalaxy and the camera so that point lands on
        /// represent.
        /// </summary>
        protected override void _ToSide()
        {
            if(_currentPlanet == null)
            {
                return;
            }

            Vector3 pos2d = GameInstance.cam3d.WorldToScreenPoint(_currentPlanet.position);
            Vector3 newCurPos = GameInstance.cam3d.ScreenToWorldPoint(new Vector3(pos2d.x, pos2d.y, GetDistanceBetweenCameraAndScene()));
            Vector3 offset = _scene.represent.transform.position - newCurPos;
            galaxy.position += offset;
            watchGalaxy.position += offset;
            _cameraTransform.position += offset;
        }

        protected override void _ToGalaxy()
        {
            base._ToGalaxy();

            // Example: with totalTime 2, the effect stays aimed at represent.positionRp until 1.5,
            // then is parked under this transform and hidden.
            if(_elapsedTime >= totalTime * 0.75f)
            {
                SetEffectParent(transform);
                _effectGo.SetActive(false);
            }
            else
            {
                _effectGo.transform.LookAt(_scene.represent.positionRp);
            }
        }

        protected override void _ToPlanet()
        {
            base._ToPlanet();
            if(_elapsedTime >= totalTime * 0.75f)
            {
                SetEffectParent(transform);
                _effectGo.SetActive(false);
            }
            else
            {
                _effectGo.transform.LookAt(_scene.represent.positionRp);
            }
        }

        /// <summary>
        /// Resets local position, scale and rotation so the effect sits at the new parent's origin,
        /// whatever the parent's scale.
        /// </summary>
        private void SetEffectParent(Transform parent)
        {
            _effectGo.transform.parent = parent;
            _effectGo.transform.localPosition = Vector3.zero;
            _effectGo.transform.localScale = Vector3.one;
            _effectGo.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// An out-of-range index returns zero: Vector3.zero converts implicitly to Vector2.
        /// </summary>
        public Vector2 GetPlanetScreenPoint(int index)
        {
            if(index >= 0 && index < planets.Length)
            {
                FriendGalaxySwitchPlanet planet = planets[index];
                return (Vector2)GameInstance.cam3d.WorldToScreenPoint(planet.transform.position);
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Toggles every Rotate component collected from the children at Start.
        /// </summary>
        public void SetRotateState(bool isEnable)
        {
            for(int i = 0, count = _rotates.Length; i < count; ++i)
            {
                _rotates[i].enabled = isEnable;
            }
        }
    }
}
