using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// A coloured cloud on a soldier: appears after delay, lasts time seconds, then removes itself.
    /// A new call on the same soldier restarts it with the new values.
    /// </summary>
    public class PlanetSoldierCloudFx : MonoBehaviour
    {
        private Color _color;
        private float _time;
        private float _delay;

        public Color color
        {
            get { return _color; }
        }

        public static PlanetSoldierCloudFx Setup(PlanetSoldier who, Color color, float time, float delay)
        {
            if (who == null || who.gameObject == null)
            {
                return null;
            }
            var fx = who.gameObject.GetComponent<PlanetSoldierCloudFx>();
            if (fx == null)
            {
                fx = who.gameObject.AddComponent<PlanetSoldierCloudFx>();
            }
            fx._color = color;
            fx._time = time;
            fx._delay = delay;
            return fx;
        }

        void Update()
        {
            if (_delay > 0f)
            {
                _delay -= Time.deltaTime;
                return;
            }
            _time -= Time.deltaTime;
            if (_time <= 0f)
            {
                Object.Destroy(this);
            }
        }
    }
}
