/*
 * Abstract per-scene input base that links the session's scene, camera and player 0 to pointer and
 * touch input, and gives subclasses hooks for clicks, drags and raycasts. Awake reads the session
 * objects and, once per process, creates three shared static backdrop proxies; the static switch
 * properties find a component under each proxy, and the Goto methods show one backdrop and hide
 * the other two. Drag, click and double-click handlers return early when the component is
 * disabled. They then offer the input to virtual hooks, and by default the camera pans, zooms or
 * twists. Helper methods test soldiers against the player and issue attack or move orders.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ME.Entity;
using ME.Scene;
using ME.Utils;

namespace ME.Entity
{
    /// <summary>
    /// 每一个场景下仅应存在一个这样子的实例.
    /// </summary>
    [LuaInterface.LuaBind]
    public abstract class Controller : MonoBehaviour, IMemoryApartment
    {
        /// <summary>
        /// Checked on every two-finger drag frame; twist is off by default, while zoom and
        /// one-finger panning are on.
        /// </summary>
        public bool enableTwist;
        public bool enableZoom = true;
        public bool enableMove = true;

        protected Session _session;
        protected PlanetScene _scene;
        protected PlanetCamera _camera;
        protected PlanetPlayer _bPlayer;

        /// <summary>
        /// Two-finger gesture state: _isZoom says a baseline exists, _prevZoomMag is the last
        /// distance between touches 0 and 1, and _prevTwistDir is the last vector between them.
        /// </summary>
        private bool _isZoom;
        private float _prevZoomMag;
        private Vector2 _prevTwistDir;

        /// <summary>
        /// 这里特指地面的网格.
        /// </summary>
        protected PlanetGridRepresent _gridRepresent;

        /// <summary>
        /// Static, so all Controller instances share them; they are created only when null in Awake
        /// and are never cleared here, so later controllers reuse the same objects.
        /// </summary>
        static protected ME.Assets.Proxy.GameObjectProxy _galaxyProxy;
        static protected GalaxySwitch _galaxySwitch;

        static protected ME.Assets.Proxy.GameObjectProxy _nebulaeProxy;
        static protected NebulaeSwitch _nebulaeSwitch;

        static protected ME.Assets.Proxy.GameObjectProxy _friendGalaxyProxy;
        static protected FriendGalaxySwitch _friendGalaxySwitch;

        public PlanetGridRepresent gridRepresent { get { return _gridRepresent; } }
        public PlanetScene scene { get { return _scene; } }
		public PlanetCamera theCamera { get { return _camera; } }
        public PlanetPlayer player { get { return _bPlayer; } }
        public PlanetPlayer enemyPlayer { get { return _bPlayer != null ? _bPlayer.enemy : null; } }
        public int forceId { get { return _bPlayer != null ? _bPlayer.forceId : 0; } }

        /// <summary>
        /// Caches the GalaxySwitch found under the proxy's children; while it is still null the
        /// search runs again on every call, and it stays null until the proxy exists.
        /// </summary>
        static public GalaxySwitch galaxySwitch
        {
            get
            {
                if (_galaxySwitch == null && _galaxyProxy != null)
                {
                    _galaxySwitch = _galaxyProxy.GetComponentInChildren<GalaxySwitch>();
                }

                return _galaxySwitch;
            }
        }

        static public NebulaeSwitch nebulaeSwitch
        {
            get
            {
                if (_nebulaeSwitch == null && _nebulaeProxy != null)
                {
                    _nebulaeSwitch = _nebulaeProxy.GetComponentInChildren<NebulaeSwitch>();
                }

                return _nebulaeSwitch;
            }
        }

        static public FriendGalaxySwitch friendGalaxySwitch
        {
            get
            {
                if (_friendGalaxySwitch == null && _friendGalaxyProxy != null)
                {
                    _friendGalaxySwitch = _friendGalaxyProxy.GetComponentInChildren<FriendGalaxySwitch>();
                }

                return _friendGalaxySwitch;
            }
        }

        /// <summary>
        /// Each switch's visible content is its first child, so GetChild(0) requires that at least
        /// one child exists; only the nebula backdrop stays active.
        /// </summary>
        public void GotoNebulae()
        {
            if (galaxySwitch != null)
            {
                galaxySwitch.transform.GetChild(0).gameObject.SetActive(false);
            }

            if (nebulaeSwitch != null)
            {
                nebulaeSwitch.transform.GetChild(0).gameObject.SetActive(true);
                // ToGalaxy is called after the child is activated, so it acts on a visible object.
                nebulaeSwitch.ToGalaxy();
            }

            if (friendGalaxySwitch != null)
            {
                friendGalaxySwitch.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        public void GotoGalaxy()
        {
            if (nebulaeSwitch != null)
            {
                nebulaeSwitch.transform.GetChild(0).gameObject.SetActive(false);
            }

            if (galaxySwitch != null)
            {
                galaxySwitch.transform.GetChild(0).gameObject.SetActive(true);
                galaxySwitch.ToGalaxy();
            }

            if (friendGalaxySwitch != null)
            {
                friendGalaxySwitch.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the friend backdrop first and hides the others after it; the final state mirrors
        /// GotoGalaxy with the roles swapped.
        /// </summary>
        public void GotoFriendGalaxy()
        {
            if (friendGalaxySwitch != null)
            {
                friendGalaxySwitch.transform.GetChild(0).gameObject.SetActive(true);
                friendGalaxySwitch.ToGalaxy();
            }
            if (nebulaeSwitch != null)
            {
                nebulaeSwitch.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (galaxySwitch != null)
            {
                galaxySwitch.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 防止返回null.
        /// </summary>
        public PlanetSoldier GetMainSoldier()
        {
            return _bPlayer != null ? _bPlayer.GetMainSoldier() : null;
        }

        /// <summary>
        /// 模拟创建操控英雄.
        /// </summary>
        public PlanetSoldier _ReplaceMainSoldier(int id, int level)
        {
            if (_bPlayer == null)
            {
                return null;
            }

            Vector3 pos = Vector3.zero;
            // The behaviour-tree name passed to CreateMainSoldier is read from a string
            // preference.
            string bt = GameData.GetStrPref("手操BT");

            PlanetSoldier mainSoldier = _bPlayer.GetMainSoldier();

            if (mainSoldier != null)
            {
                pos = mainSoldier.position2d;
                mainSoldier.SetInternalTags(ESoldierInternalTags.IgnoreTask);
                // DestroyImmediate removes the old soldier now rather than at frame end, before
                // the replacement is created.
                GameObject.DestroyImmediate(mainSoldier.gameObject);
            }

            mainSoldier = _bPlayer.CreateMainSoldier(0, id, level, bt, null);
            mainSoldier.SetPosition2d(pos);

            return mainSoldier;
        }

        /// <summary>
        /// True when who is the main soldier or its direct master is; only one level of master is
        /// checked.
        /// </summary>
        public bool IsMainSoldierChain(PlanetSoldier who)
        {
            if (_bPlayer != null && who != null)
            {
                PlanetSoldier ms = _bPlayer.GetMainSoldier();
                return ms != null && (ms == who || ms == who.master);
            }

            return false;
        }

        public bool IsMainSoldier(PlanetSoldier who)
        {
            return _bPlayer != null && who != null ? _bPlayer.GetMainSoldier() == who : false;
        }

        /// <summary>
        /// Compares force ids, so any soldier of the player's force counts, not just the main
        /// soldier.
        /// </summary>
        public bool IsPlayer(PlanetSoldier who)
        {
            return _bPlayer != null && who != null ? _bPlayer.forceId == who.forceId : false;
        }

        public bool IsPlayer(PlanetPlayer player)
        {
            return _bPlayer != null && player != null ? _bPlayer.forceId == player.forceId : false;
        }

        public bool IsPlayer(int forceId)
        {
            // Without a player this is false for every id, even though the forceId property
            // reports 0 in that case.
            return _bPlayer != null ? _bPlayer.forceId == forceId : false;
        }

        /// <summary>
        /// Order matters: registration comes first, then the session is assumed non-null and gives
        /// the scene, whose camera is read next; player index 0 is taken as the controlled player.
        /// </summary>
        protected virtual void Awake()
        {
            GameMonitor.AddMemoryApartment(this);

            _session = GameStory.GetSession();
            _scene = _session.GetScene();
            _camera = _scene.planetCamera;
            _bPlayer = _session.GetPlayer(0);

            if (_galaxyProxy == null)
            {
                _galaxyProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(GameObjectEx.Create("GalaxySwitch"), "terrain/mf");
                _galaxyProxy.isUniformScaled = true;
            }

            if (_nebulaeProxy == null)
            {
                _nebulaeProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(GameObjectEx.Create("NebulaeSwitch"), "terrain/大星云");
                _nebulaeProxy.isUniformScaled = true;
            }

            if (_friendGalaxyProxy == null)
            {
                _friendGalaxyProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(GameObjectEx.Create("FriendGalaxySwitch"), "terrain/mf_friend");
                _friendGalaxyProxy.isUniformScaled = true;
            }
        }

        /// <summary>
        /// Switches the camera to Speed mode with the given translate speed; SetCameraAccelerate
        /// switches the mode back and leaves translateSpeed unchanged.
        /// </summary>
        public void SetCameraSpeed(float speed)
        {
            if (_camera != null)
            {
                _camera.translateSpeed = speed;
                _camera.mode = ECameraMode.Speed;
            }
        }

        public void SetCameraAccelerate()
        {
            if (_camera != null)
            {
                _camera.mode = ECameraMode.Accelerate;
            }
        }

        /// <summary>
        /// _gridRepresent is never assigned in this class, so this only takes effect when a
        /// subclass sets it before Start.
        /// </summary>
        protected virtual void Start()
        {
            if (_gridRepresent != null)
            {
                _gridRepresent.gridEnabled = true;
            }
        }

        /// <summary>
        /// Pairs with the registration in Awake.
        /// </summary>
        protected virtual void OnDestroy()
        {
            GameMonitor.RemoveMemoryApartment(this);
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        void OnKey(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Escape:
                    {
                        Application.Quit();
                        break;
                    }
            }
        }

        /// <summary>
        /// Hooks return true to consume the input and skip the default camera handling.
        /// </summary>
        protected virtual bool OnDragProcess(PointerEventData eventData)
        {
            return false;
        }

        protected virtual bool OnZoomProcess(float deltaZoomMag)
        {
            return false;
        }

        /// <summary>
        /// Zero or one touch (mouse included) pans by the pointer delta; two or more touches use
        /// touches 0 and 1 for pinch zoom and twist.
        /// </summary>
        void OnDrag(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }

            if (IsOverUI())
            {
                return;
            }

            if (Input.touchCount <= 1)
            {
                if (!OnDragProcess(eventData))
                {
                    // Clearing _isZoom makes the next two-finger gesture record a fresh baseline
                    // instead of jumping from stale values.
                    _isZoom = false;

                    if (enableMove)
                    {
                        _camera.TranslatePixels(eventData.delta);
                    }
                }
            }
            else if (Input.touchCount >= 2)
            {
                // Example: the distance was 200 and is now 260, so deltaMag is 60 and
                // ApplySettings receives 60 * 0.0055 = 0.33.
                if (_isZoom)
                {
                    Vector2 offset = (Input.GetTouch(0).position - Input.GetTouch(1).position);
                    float mag = offset.magnitude;
                    float deltaMag = mag - _prevZoomMag;
                    // Stored before the hook runs, so the zoom baseline stays current even when a
                    // subclass consumes the gesture.
                    _prevZoomMag = mag;

                    if (!OnZoomProcess(deltaMag))
                    {
                        if (enableZoom)
                        {
                            PlanetCamera.ApplySettings(deltaMag * 0.0055f);
                        }

                        if (enableTwist)
                        {
                            // Rotates by the angle between last frame's finger vector and this
                            // frame's.
                            PlanetCamera.Rotate(MathUtils.DeltaAngle(_prevTwistDir, offset));
                        }
                    }

                    _prevTwistDir = offset;
                }
                else
                {
                    // The first frame with two touches only records the baseline; no zoom or twist
                    // is applied until the next frame.
                    _isZoom = true;
                    _prevTwistDir = (Input.GetTouch(0).position - Input.GetTouch(1).position);
                    _prevZoomMag = _prevTwistDir.magnitude;
                }
            }
        }

        /// <summary>
        /// Interrupts attack skill 0 and uses it on target; on Pass it clears threats, restarts
        /// behaviour and records the skill as intent. Any other result is logged and gives false,
        /// as do a null soldier or a missing skill.
        /// </summary>
        public bool UseAttack_aux(PlanetSoldier who, PlanetSoldier target)
        {
            if (who != null && target != null)
            {
                Skill sk = who.shapes.GetAttack(0);
                if (sk != null)
                {
                    sk.Interrupt(null);

                    ESkillUseResult rlt = sk.UseAt(target);
                    if (rlt == ESkillUseResult.Pass)
                    {
                        who.threats.Clear();
                        who.RestartBehaviour();
                        who.SetIntentSkill(sk, false);

                        return true;
                    }
                    else
                    {
                        GameLog.Warning(ELogCat.Spell, "UseAttack_aux: {0}", rlt);
                    }
                }
            }

            return false;
        }

        public bool SetupIntentPoint_aux(PlanetSoldier who, Vector3 wrap2d)
        {
            // The move is set only when InterruptAny returns true; otherwise nothing changes and
            // false is returned.
            if (who != null && who.shapes.InterruptAny(null, false))
            {
                who.RestartBehaviour();
                who.SetIntentPoint(wrap2d);
                return true;
            }

            return false;
        }

        /// <summary>
        /// If no screen ray can be built, no callback runs at all.
        /// </summary>
        void OnClick(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }

            if (IsOverUI())
            {
                return;
            }

            Vector3 vecHit = Vector3.zero;
            PlanetRepresent rep = _scene.represent;

            Ray ray;
            int tri = 0;
            int col = 0;

            if (_camera.GetScreenPointRay(eventData.position, out ray))
            {
                ray.origin += ray.direction * 0.5f;// HACK::按键不在主体上情况下获得精确点击坐标!
                // A subclass can claim the click here before the planet surface is tested.
                if (OnRaycast(ray))
                {
                    return;
                }

                // RaycastEx fills the hit point plus triangle and column indices, and
                // InversedTranslate turns these into the wrapped 2D point passed with the 3D hit.
                if (rep.RaycastEx(ray, ref vecHit, ref tri, ref col))
                {
                    OnPlayerClick(eventData, rep.InversedTranslate(vecHit, tri, col), vecHit);
                }
                else
                {
                    OnPlayerClickNothing(eventData);
                }
            }
        }

        void OnDoubleClick(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }

            if (IsOverUI())
            {
                return;
            }

            OnPlayerDoubleClick(eventData);
        }

        bool IsOverUI()
        {
            return false;
        }

        protected virtual void Update()
        {
        }

        protected virtual bool OnRaycast(Ray ray)
        {
            return false;
        }

        /// <summary>
        /// Subclasses must handle surface clicks; the miss and double-click hooks default to doing
        /// nothing.
        /// </summary>
        protected abstract void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d);
        protected virtual void OnPlayerClickNothing(PointerEventData eventData) { }
        protected virtual void OnPlayerDoubleClick(PointerEventData eventData) { }

        /// <summary>
        /// Kept out of the Lua binding; an empty override point for memory pressure events from the
        /// GameMonitor registration.
        /// </summary>
        [LuaInterface.NoToLua]
        public virtual void OnMemorySuppress(EMemoryDrainType type)
        {
        }
    }
}
