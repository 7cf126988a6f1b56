/*
 * Connects one planet scene to the Session component that drives it, both on the same GameObject.
 * CreateSession swaps in a new session that holds the planet's scene data. If the PlanetScene
 * already exists, the session gets it right away; otherwise the scene asset starts loading, and
 * OnAssetInstanced finds the PlanetScene when it arrives. ReplaceSession changes the session type
 * during a running battle.
 */
using System;
using UnityEngine;
using ME.Utils;
using ME.Scene;
using ME.Entity;
using ME.Assets;
using ME.Assets.Proxy;

namespace ME.Scene
{
    public class PlanetContext : GameObjectProxy
    {
        private PlanetScene _scene;
        private Session _session;

        public PlanetContext()
        {
        }

        public PlanetScene scene { get { return _scene; } }

        public Session session { get { return _session; } }

        public T CreateSession<T>() where T : Session
        {
            return CreateSession<T>(0);
        }

        public T CreateSession<T>(int planetId) where T : Session
        {
            if (_session != null)
            {
                // The old session is removed at once, so it and the new session are not attached
                // together.
                UnityEngine.Object.DestroyImmediate(_session);
            }
            T session = gameObject.AddComponent<T>();
            _session = session;
            _session.SetSceneData(GameData.LoadSceneData(planetId));
            if (_scene != null)
            {
                _session.OnSceneInstanced(_scene);
            }
            else
            {
                // With no scene yet, the session receives one later, when the loaded asset
                // triggers OnAssetInstanced.
                LoadFrom<GameObject>("scenes/scene_mgr");
            }
            return session;
        }

        public T ReplaceSession<T>() where T : Session
        {
            // Returns null and changes nothing unless a session, a scene and a running battle all
            // exist.
            if (_session == null)
                return default(T);
            if (_scene == null)
                return default(T);
            if (_scene.state != EBattleState.Run)
                return default(T);

            var sceneData = _session.GetSceneData();
            var player0 = _session.GetLocalPlayer();
            var player1 = _session.GetEnemyPlayer();

            // Scene data and both players are detached from the old session before it is
            // destroyed, then given to the new one.
            _session.SetSceneData(null);
            _session.SetLocalPlayer(null);
            _session.SetEnemyPlayer(null);

            UnityEngine.Object.DestroyImmediate(_session);

            var session = gameObject.AddComponent<T>();
            _session = session;
            _session.SetSceneData(sceneData);
            _session.SetLocalPlayer(player0);
            _session.SetEnemyPlayer(player1);
            _session.SetScene(_scene);
            // Replays the load steps in order on the new session without reloading the scene.
            _session.OnSceneLoading();
            _session.OnSceneStaging();
            _session.OnSceneLoaded();
            return session;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GameLoad.AddEntry(this);
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            _scene = GetComponentInChildren<PlanetScene>();
            // Needs CreateSession to have set _session before the asset finishes loading.
            _session.OnSceneInstanced(_scene);
        }
    }
}
