/*
 * Drives the player's own galaxy view on top of SwitchBase. In the galaxy, a tap raycasts for a
 * star and either flies to an owned star or opens the unlock screen for a locked one, while drags
 * tilt and spin the galaxy. ToPlanet shifts the galaxy, the watch galaxy and the camera so the
 * chosen star sits over the scene's representative, then asks the player to change scene. When
 * that starts a load it waits for OnLoaded, and OnSceneLoaded then sets the ToPlanet state.
 * ToGalaxy flies back out and refreshes every star, a flight effect rides with the camera during
 * flights, and the stars' Rotate components spin only outside editor state.
 */
using ME.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.Entity
{
    /// <summary>
    /// The player's own galaxy: flies the camera out to the stars and back down to the one
    /// picked. Owned stars are entered; a locked one opens the unlock screen. In editor state
    /// (assigning bosses) the stars stand still and cannot be picked.
    /// </summary>
    public class GalaxySwitch : SwitchBase
    {
        /// <summary>
        /// Raised with null arguments each time isAssignBoss is set, even when the value is
        /// unchanged.
        /// </summary>
        public System.EventHandler AssignBossHandler;

        public GalaxySwitchPlanet[] planets;
        public GameObject effectPrefab;
        private bool _isAssignBoss;
        private bool _isEditor;
        /// <summary>
        /// Reset on each landing, so that only the first drag on the planet recalculates the camera
        /// parameters.
        /// </summary>
        private bool _isFirstTime = true;
        private GameObject _effectGo;
        /// <summary>
        /// The spin components found under this object, which SetRotateState switches together.
        /// </summary>
        private Media.Helper.Rotate[] _rotates;
        private Quaternion _originalGalaxyRotation;
        /// <summary>
        /// The accumulated drag rotation, always composed with _originalGalaxyRotation.
        /// </summary>
        private Vector3 _galaxyRotationDelta = Vector3.zero;
        /// <summary>
        /// Set by any drag on the planet; the next ToGalaxy then re-aligns with SetOffset first.
        /// </summary>
        private bool _isPlanetDragged;
        /// <summary>
        /// A buffer of one, so RaycastNonAlloc reports at most one hit and only that hit is
        /// examined.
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
            get { return _isAssignBoss; }
            set
            {
                _isAssignBoss = value;

                if (AssignBossHandler != null)
                {
                    AssignBossHandler(this, null);
                }
            }
        }

        protected override void Start()
        {
            base.Start();

            // Captured once so each drag builds the rotation from the starting orientation and not
            // from the last result.
            _originalGalaxyRotation = galaxy.localRotation;

            if (effectPrefab != null)
            {
                // The effect is made once, parked under this object and hidden until a flight.
                _effectGo = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
                SetEffectParent(transform);
                _effectGo.SetActive(false);
            }

            // Until Start has run, _rotates is null and SetRotateState does nothing.
            _rotates = GetComponentsInChildren<Media.Helper.Rotate>();
            _hitInfos = new RaycastHit[1];
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_scene != null)
            {
                // Drops a pending OnLoaded callback if this object is destroyed during a load.
                _scene.UnregisterEvt("OnLoaded", OnSceneLoaded);
            }
        }

        /// <summary>
        /// Editing stops the stars' spin so the boss slots stay over them.
        /// </summary>
        public void SetEditorState(bool isOpen)
        {
            _isEditor = isOpen;
            SetRotateState(!isOpen);
        }

        public bool OnRaycast(Ray ray)
        {
            // Returns whether the tap is consumed: in the galaxy only when something is hit, and
            // always during either flight.
            switch (_state)
            {
                case EState.InGalaxy:
                    if (Physics.RaycastNonAlloc(ray, _hitInfos) > 0)
                    {
                        RaycastHit raycastHitInfo = _hitInfos[0];
                        // In editor state a hit is still consumed but picks nothing.
                        if (raycastHitInfo.collider != null && !_isEditor)
                        {
                            GalaxySwitchPlanet planet = raycastHitInfo.transform.GetComponentInParent<GalaxySwitchPlanet>();
                            if (planet != null)
                            {
                                // The star is refreshed before the decision, so one unlocked since
                                // its last refresh is entered rather than shown as locked.
                                planet.Refresh();
                                GameAudio.PlayByName("按键类/boss头像按键");
                                if (planet.isUnlocked)
                                {
                                    ToPlanet(planet.transform);
                                }
                                else if (planet.data != null)
                                {
                                    // A locked star with no table row does nothing.
                                    _OpenUnlockUI(planet.data.id);
                                }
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

        public bool OnDragProcess(PointerEventData eventData)
        {
            switch (state)
            {
                case EState.ToGalaxy:
                case EState.ToPlanet:
                    return true;

                case EState.InGalaxy:
                    // Same tilt and spin as the friend galaxy: 0.1 degree per pixel, tilt kept
                    // between -5 and 68 degrees.
                    _galaxyRotationDelta.x -= eventData.delta.y * 0.1f;
                    _galaxyRotationDelta.z += eventData.delta.x * 0.1f;
                    // For example, a 100 pixel upward drag lowers x by 10 degrees, so from -2 it
                    // would reach -12 and be clamped to -5.
                    _galaxyRotationDelta.x = Mathf.Clamp(_galaxyRotationDelta.x, -5f, 68f);
                    galaxy.localRotation = _originalGalaxyRotation * Quaternion.Euler(_galaxyRotationDelta);
                    return true;

                case EState.OnPlanet:
                    if (_isFirstTime)
                    {
                        // Only the first drag after landing recalculates. Unlike the other states,
                        // this case returns false, so the drag is not reported as consumed.
                        CalculateParams();
                        _isFirstTime = false;
                    }
                    _isPlanetDragged = true;
                    return false;
            }

            // Any other state consumes the drag.
            return true;
        }

        protected override float GetDistanceBetweenCameraAndScene()
        {
            return 422.4166f;
        }

        protected override void SetOffset()
        {
            // Moves the galaxy, watch galaxy and camera by how far the representative has moved
            // since _originalRepresentPosition was captured in ToPlanet.
            Vector3 offset = _scene.represent.transform.position - _originalRepresentPosition;
            galaxy.position += offset;
            watchGalaxy.position += offset;
            _cameraTransform.position += offset;
        }

        public override void ToGalaxy()
        {
            base.ToGalaxy();

            // Only a switch from a planet does anything here; base.ToGalaxy runs in every state.
            if (_state == EState.OnPlanet)
            {
                if (_isPlanetDragged)
                {
                    // A drag on the planet may have moved the representative, so the galaxy is
                    // re-aligned before the flight out.
                    SetOffset();
                    _isPlanetDragged = false;
                }

                CalculateParams();
                // Spin resumes unless editor state is on.
                SetRotateState(!_isEditor);
                if (_effectGo != null)
                {
                    SetEffectParent(_cameraTransform);
                    _effectGo.SetActive(true);
                }

                _state = EState.ToGalaxy;

                GameAudio.Push(this);

                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 0);
                }

                // Each star is refreshed so its lock, name and bubble match what the player owns
                // on return.
                for (int i = 0, count = planets.Length; i < count; ++i)
                {
                    planets[i].Refresh();
                }
            }
        }

        public override void ToPlanet(Transform planet)
        {
            base.ToPlanet(planet);

            if (_state == EState.InGalaxy && planet != null)
            {
                _isFirstTime = true;

                // The flight timer starts from zero for the new flight.
                _elapsedTime = 0;
                _currentPlanet = planet;

                Scene.StarData data = GameData.LoadStarDataByColliderName(_currentPlanet.name);
                // A collider name with no star row, or a star the player does not own, gives null,
                // so no scene change is asked for.
                var star = data != null ? PlayerManager.mainPlayer.GetStar(data.id) : null;
                _ToSide();
                // Captured after _ToSide has shifted the view; SetOffset measures later moves of
                // the representative from this point.
                _originalRepresentPosition = _scene.represent.transform.position;

                SetRotateState(false);
                if (_effectGo != null)
                {
                    SetEffectParent(_cameraTransform);
                }

                // Landing on the scene already shown needs no load.
                bool loading = star != null && PlayerManager.mainPlayer.ChangeScene(data.isMainPlanet, star.sceneID);
                // During a load the planet camera is frozen and landing waits for the scene's
                // OnLoaded event.
                if (loading && _scene != null)
                {
                    _scene.planetCamera.isFrozen = true;
                    _scene.RegisterEvt("OnLoaded", OnSceneLoaded);
                }

                // The state only changes in OnSceneLoaded, so the handler still receives InGalaxy
                // here.
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 0);
                }

                if (!loading)
                {
                    // With no load to wait for, landing continues at once.
                    OnSceneLoaded();
                }
            }
        }

        private void _OpenUnlockUI(int starId)
        {
            UIProxy ui = UIManager.LoadProxy(Consts.DeputyStarUnlockUI);
            if (ui == null)
            {
                return;
            }
            EventHandler setInfo = null;
            setInfo = delegate(object ob, EventArgs ar)
            {
                // The handler unsubscribes itself first, so the star info is set only once.
                ui.AssetInstanced -= setInfo;
                var unlockUI = ui.GetComponentInChildren<DeputyStarUnlockUI>();
                if (unlockUI != null)
                {
                    unlockUI.SetStarInfo(starId);
                }
            };
            // If the UI already exists the handler runs now; otherwise it waits until the UI's
            // asset is instanced.
            if (ui.isInstanced)
            {
                setInfo(ui, EventArgs.Empty);
            }
            else
            {
                ui.AssetInstanced += setInfo;
            }
        }

        private void OnSceneLoaded()
        {
            if (_scene != null)
            {
                _scene.planetCamera.isFrozen = false;
                _scene.isEnabled = false;
                // Unregistered so later scene loads do not call this again.
                _scene.UnregisterEvt("OnLoaded", OnSceneLoaded);
            }

            // Re-aligns with the representative, which the load may have moved.
            SetOffset();

            if (_effectGo != null)
            {
                _effectGo.SetActive(true);
            }
            _state = EState.ToPlanet;

            GameAudio.PlayByName("星系切换");
        }

        protected override void _ToSide()
        {
            if (_currentPlanet == null)
            {
                return;
            }

            // Projects the star to the screen and back at the fixed scene depth, then shifts
            // everything by the gap to the representative so the star lands over it.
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
            _UpdateEffect();
        }

        protected override void _ToPlanet()
        {
            base._ToPlanet();
            _UpdateEffect();
        }

        /// <summary>
        /// The flight effect faces the planet and is put away for the last quarter of the flight.
        /// </summary>
        private void _UpdateEffect()
        {
            if (_effectGo == null)
            {
                return;
            }
            // For example, with a totalTime of 2 the effect is hidden and parked under this object
            // from 1.5 on.
            if (_elapsedTime >= totalTime * 0.75f)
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
        /// Resets the local position, scale and rotation so the effect sits exactly on its new
        /// parent.
        /// </summary>
        private void SetEffectParent(Transform parent)
        {
            _effectGo.transform.parent = parent;
            _effectGo.transform.localPosition = Vector3.zero;
            _effectGo.transform.localScale = Vector3.one;
            _effectGo.transform.localRotation = Quaternion.identity;
        }

        public Vector2 GetPlanetScreenPoint(int index)
        {
            if (index >= 0 && index < planets.Length)
            {
                GalaxySwitchPlanet planet = planets[index];
                // Casting to Vector2 drops the screen depth.
                return (Vector2)GameInstance.cam3d.WorldToScreenPoint(planet.transform.position);
            }
            // An index out of range gives the zero vector.
            return Vector3.zero;
        }

        public void SetRotateState(bool isEnable)
        {
            // Before Start has run there is nothing to switch.
            if (_rotates == null)
            {
                return;
            }
            for (int i = 0, count = _rotates.Length; i < count; ++i)
            {
                _rotates[i].enabled = isEnable;
            }
        }
    }
}
