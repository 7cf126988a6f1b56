using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// Holds the pixel pattern shown on a soldier (the home) and hands it to the PlanetBitmap
    /// view inside the soldier's model once that view has started.
    /// </summary>
    public class PlanetSoldierBitmap : MonoBehaviour
    {
        private PlanetBitmap _view;
        private ushort[] _matrix;
        private int _foreground;
        private bool _hasData;

        public PlanetBitmap view { get { return _view; } }
        public ushort[] matrix { get { return _matrix; } }
        public int foreground { get { return _foreground; } }

        public void SetData(Player player)
        {
            if (player == null)
            {
                return;
            }
            ushort[] matrix;
            uint color;
            int time;
            player.GetBitmap(out matrix, out color, out time);
            SetData((int)color, matrix);
        }

        public void SetData(int foreground, ushort[] matrix)
        {
            _foreground = foreground;
            _matrix = matrix;
            _hasData = true;
            _Apply();
        }

        /// <summary>
        /// Called by the view from its Start; pattern data set earlier is applied now.
        /// </summary>
        public void SetView(PlanetBitmap view)
        {
            _view = view;
            _Apply();
        }

        private void _Apply()
        {
            if (_view != null && _hasData)
            {
                _view.foreground = _foreground;
                if (_matrix != null)
                {
                    _view.Flip(_matrix);
                }
            }
        }
    }
}
