/*
 * Swaps the battle child screens in step with the planet scene's battle state. On enable it
 * subscribes to the scene's StateChanged event and runs the handler once for the current state,
 * and on disable it unsubscribes. The handler takes one of two branches. When an InsaneSession
 * exists it uses the evp prepare and settlement prefabs. Otherwise it uses the normal prepare
 * prefab, the pvpArt prefab for Run and Harvest, and the pve settlement prefab for End. Each
 * spawned screen is parented under this frame and held in a field, so a later state can destroy
 * it.
 */
using UnityEngine;

namespace ME.UI
{
    using Localization = ME.Localization;
    using Scene = ME.Scene;


    /// <summary>
    /// 战斗
    /// </summary>
    public class BattleMainUI : Frame
    {
        public GameObject preparePrefab;
        public GameObject evpPrefab;
        public GameObject evpSettlementUIPrefab;
        public GameObject putPlayerPrefab;
        public GameObject pveUIPrefab;
        public GameObject pvpUIPrefab;
        public GameObject pvpArtUIPrefab;
        public GameObject pveSettlementUIPrefab;
        public GameObject pvpSettlementUIPrefab;

        public GameObject battleUIGo
        {
            get { return _battleUIGo; }
        }

        /// <summary>
        /// Hold the current prepare, in-battle and settlement screens, whichever prefab each came
        /// from.
        /// </summary>
        GameObject _prepareGo;
        GameObject _putPlayerGo;
        GameObject _battleUIGo;
        GameObject _settlementUIGo;

        Scene.PlanetScene _scene;

        protected override void OnEnable()
        {
            base.OnEnable();

            _scene = GameStory.GetScene();
            _scene.RegisterEvt("StateChanged", OnSceneStateChange, false);
            // Run once with a null sender so a frame enabled mid-battle shows the right screen
            // without waiting for a change.
            OnSceneStateChange(null);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // The scene is fetched only in OnEnable, so it can still be null here.
            if(_scene != null)
            {
                _scene.UnregisterEvt("StateChanged", OnSceneStateChange);
            }
        }

        void OnSceneStateChange(object sender)
        {
            if (_scene == null)
            {
                return;
            }
            if (GameStory.GetSession<ME.Entity.InsaneSession>() != null)
            {
                switch (_scene.state)
                {
                    case Scene.EBattleState.Prepare:
                        // Destroyed before cloning again, so entering Prepare twice still leaves
                        // one prepare screen.
                        if (_prepareGo != null)
                        {
                            Object.DestroyImmediate(_prepareGo);
                        }
                        _prepareGo = Object.Instantiate<GameObject>(evpPrefab);
                        // Passing false keeps the prefab's local position and scale under this
                        // frame.
                        _prepareGo.transform.SetParent(this.transform, false);
                        break;
                    // In this mode Run changes nothing, and the prepare screen stays until End.
                    case Scene.EBattleState.Run:
                        break;
                    case Scene.EBattleState.End:
                        if (_prepareGo != null)
                        {
                            Object.DestroyImmediate(_prepareGo);
                            _prepareGo = null;
                        }
                        _settlementUIGo = Object.Instantiate<GameObject>(evpSettlementUIPrefab);
                        _settlementUIGo.transform.SetParent(this.transform, false);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (_scene.state)
                {
                    case Scene.EBattleState.Prepare:
                        if (_prepareGo != null)
                        {
                            Object.DestroyImmediate(_prepareGo);
                        }
                        _prepareGo = Object.Instantiate<GameObject>(preparePrefab);
                        _prepareGo.transform.SetParent(this.transform, false);
                        break;
                    case Scene.EBattleState.Run:
                        {
                            if (_prepareGo != null)
                            {
                                Object.DestroyImmediate(_prepareGo);
                                _prepareGo = null;
                            }
                            // Created only once; a repeated Run keeps the existing screen.
                            if (_battleUIGo == null)
                            {
                                _battleUIGo = Object.Instantiate<GameObject>(pvpArtUIPrefab);
                                _battleUIGo.transform.SetParent(this.transform, false);
                            }
                        }
                        break;
                    case Scene.EBattleState.Harvest:
                        {
                            // Harvest creates the battle screen only when a prepare screen is
                            // still up; after Run has already removed it, nothing changes.
                            if (_prepareGo != null)
                            {
                                Object.DestroyImmediate(_prepareGo);
                                _prepareGo = null;

                                _battleUIGo = Object.Instantiate<GameObject>(pvpArtUIPrefab);

                                _battleUIGo.transform.SetParent(this.transform, false);
                            }
                        }
                        break;
                    case Scene.EBattleState.End:
                        {
                            // Only the battle screen is removed here before the settlement screen
                            // is added.
                            if (_battleUIGo != null)
                            {
                                Object.DestroyImmediate(_battleUIGo);
                                _battleUIGo = null;
                            }
                            _settlementUIGo = Object.Instantiate<GameObject>(pveSettlementUIPrefab);
                            _settlementUIGo.transform.SetParent(this.transform, false);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
