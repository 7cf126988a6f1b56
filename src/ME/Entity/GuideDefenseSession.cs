/*
 * A guided defense session. After base staging it moves the local main soldier 7 units behind the
 * home building when both exist, then adds the defense controller, and once loaded it begins the
 * scene straight away.
 */
using UnityEngine;

using LuaInterface;
using ME.Utils;

namespace ME.Entity
{
    public class GuideDefenseSession : Session
    {
        public GuideDefenseSession()
        {
        }
        
        public override void OnSceneStaging()
        {
            base.OnSceneStaging();
            // Local player
            PlanetSoldier main = _localPlayer.GetMainSoldier();
            PlanetSoldier home = _localPlayer.FindSoldierByKind(ESoldierKind.Home);
            if (main != null && home != null)
            {
                // Vector3.back is (0,0,-1), so a home at (10,0,20) puts the main soldier at
                // (10,0,13).
                main.SetPosition2d(home.position2d + Vector3.back * 7);
            }
            // 回合控制器
            this.CreateController<GuideDefenseController>();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            _scene.Begin();
        }
    }
}
