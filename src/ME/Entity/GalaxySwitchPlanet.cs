using ME.Scene;
using ME.UI;
using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// A star of the player's own galaxy. Refresh binds it to the player's star of the same
    /// collider name: an owned star shows its name and bubble, any other shows the lock.
    /// </summary>
    public class GalaxySwitchPlanet : SwitchPlanet
    {
        public bool isMain;
        public TextMesh nameTextMesh;
        public GameObject lockGo;

        private StarData _data;
        private SwitchPlanetBubble _bubble;

        public StarData data { get { return _data; } }

        public bool isUnlocked { get { return _playerStar != null; } }

        public void Refresh()
        {
            _data = GameData.LoadStarDataByColliderName(name);
            var player = PlayerManager.mainPlayer;
            _playerStar = _data != null && player != null ? player.GetStar(_data.id) : null;

            if (lockGo != null)
            {
                lockGo.SetActive(_playerStar == null);
            }
            if (nameTextMesh != null)
            {
                // The main planet never shows a name.
                nameTextMesh.text = isMain ? string.Empty : Strings.GetStarVars(_data, "text");
                nameTextMesh.color = _playerStar != null ? new Color32(253, 201, 51, 255) : new Color32(201, 201, 201, 255);
            }
            if (_playerStar != null && !isMain && _bubble == null)
            {
                _bubble = SwitchPlanetBubble.Setup(this);
            }
        }
    }
}
