/*
 * Shows the player's hero portrait while the main soldier is being placed, and listens for the
 * scene's placement result. A Normal result hides this panel. Any other result shows the matching
 * localized error and plays a sound, keeping the panel up for another try.
 */
#region

using ME.Entity;
using ME.Scene;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ME.UI
{
    public class BattlePutPlayerUI : MonoBehaviour
    {
        public Image putPlayerPortraitImage;
        private PlanetScene _scene;

        private void OnEnable()
        {
            // The scene is fetched again on each enable, and the listener is removed on disable.
            _scene = GameStory.GetScene();
            _scene.RegisterEvt("MainSoldierPut", OnOwnPlanetSoldierPut);

            putPlayerPortraitImage.sprite = AtlasFinder.LoadSprite(PlayerManager.mainSoldier.GetModelPath());
        }

        private void OnDisable()
        {
            if (_scene != null)
            {
                _scene.UnregisterEvt("MainSoldierPut", OnOwnPlanetSoldierPut);
            }
        }

        private void OnOwnPlanetSoldierPut(object sender)
        {
            // sender is unboxed straight to EPutResult, so the event must pass that enum value.
            EPutResult result = (EPutResult)sender;
            switch (result)
            {
                case EPutResult.Normal:
                    gameObject.SetActive(false);
                    break;
                default:
                    Messages.Show(Strings.Error(result.ToString()));
                    GameAudio.PlayByName("负面反馈");
                    break;
            }
        }
    }
}
