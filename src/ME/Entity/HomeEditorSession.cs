/*
 * Opens the home terrain editor. Staging builds the local player's soldiers from templates and
 * adds the home editor controller only if none exists. Loading loads their resources, prepares and
 * then begins the scene, and sets the camera's field of view to 45. Both steps pass each soldier
 * through _InitializeSceneSoldier, which deactivates the main soldier and places buildings from
 * their saved data for this scene. OnDestroy writes 29 back to the field of view after base
 * teardown.
 */
using UnityEngine;

using LuaInterface;

namespace ME.Entity
{
    public class HomeEditorSession : Session
    {
        public HomeEditorSession()
        {
        }

        public override string GetRootGUI()
        {
            return "副星地形界面";
        }

        public override void OnSceneStaging()
        {
            // The body runs exactly once, and with no break inside, the loop acts as a plain
            // block.
            do
            {
                base.OnSceneStaging();
                _localPlayer.SetPrototype(PlayerManager.mainPlayer);
                // The player's buildings, as the home session makes them.
                _localPlayer.CreateAllSoldiersByTemplate(null, _InitializeSceneSoldier);
                // 家园编辑器控制器
                if (_controller == null) {
                    // A controller is made only when none exists yet, so a repeated staging keeps
                    // the first one.
                    this.CreateController<HomeEditorController>();
                }
            } while (false);
        }

        public override void OnSceneLoaded()
        {
            do
            {
                base.OnSceneLoaded();
                GameTrace.BatchCommand_Always();
                LoadResourcePlanetSoldier(_localPlayer, _InitializeSceneSoldier);
                // Running, as the home scene runs, so a click on the screen puts a picked building down.
                _scene.Prepare();
                _scene.Begin();
                // This is set after Begin, and OnDestroy writes 29 back to the same camera.
                _scene.planetCamera.fieldOfView = 45;
            } while (false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _scene.planetCamera.fieldOfView = 29;
        }

        private void _InitializeSceneSoldier(PlanetSoldier soldierInst)
        {
            // Soldiers without a prototype are left untouched.
            PlayerSoldier data = soldierInst.prototype;
            if (data != null)
            {
                // 本星主角
                if (data.isMainSoldier)
                {
                    soldierInst.isActived = false;
                }
                // 建筑物
                if (soldierInst.type == ESoldierType.Building)
                {
                    // The position is looked up by the current scene's id, the rotation is built
                    // from the Euler angles in data.rotation, and the saved forward is passed as
                    // is.
                    soldierInst.SetDimensions(data.GetPosition(GetScene().id), Quaternion.Euler(data.rotation), data.forward);
                    // 建筑家园
                    if (soldierInst.kind == ESoldierKind.Home)
                    {
                        // Unlike the battle editor, the bitmap gets no SetData call and the home
                        // is focused with true.
                        soldierInst.gameObject.AddComponent<PlanetSoldierBitmap>();
                        soldierInst.Focus(true);
                    }
                }
            }
        }

    }
}
