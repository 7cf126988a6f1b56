/*
 * A guide session that gives the local player the main player's prototype and a guide controller
 * while staging. Once loaded it prepares the scene and starts a coroutine that marks the scene
 * ready only after its deferred state clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LuaInterface;

namespace ME.Entity
{
    public class GuideSession : Session
    {
        public GuideSession()
        {
        }

        public override string GetRootGUI()
        {
            return "战斗界面";
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();
            _localPlayer.SetPrototype(PlayerManager.mainPlayer);
            // 回合控制器
            this.CreateController<GuideController>();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            _scene.Prepare();
            // 等待行星准备好
            StartCoroutine(ChangeSceneReady());
        }

        private IEnumerator ChangeSceneReady()
        {
            // This is checked once per frame, and if isDeferred never turns false, Ready is never
            // called.
            while (_scene.isDeferred) {
                yield return null;
            }
            _scene.Ready();
        }
    }
}
