/*
 * Puts a name label above a soldier, adding at most one label per soldier. The first time,
 * _Initialize picks the text, follows the soldier's VisibilityChanged and starts loading the label
 * asset. Whether the label shows is the component's enabled flag. That flag is recomputed from
 * available and the soldier's visibility whenever either one changes. Once the asset is instanced,
 * the text is written into it and it is placed at the soldier's height.
 */
using UnityEngine;
using ME.UI;
using ME.Utils;

namespace ME.Entity
{
    /// <summary>
    /// Name label over a soldier. It shows only while available is set and the soldier is
    /// visible.
    /// </summary>
    public class PlanetSoldierName : UIProxy
    {
        private PlanetSoldier _who;
        private bool _available;
        private string _text;

        public PlanetSoldier who { get { return _who; } }
        public string text { get { return _text; } }

        public bool available
        {
            get { return _available; }
            set
            {
                // Only a real change recomputes the shown state, so setting the same value twice
                // does nothing.
                if (_available != value)
                {
                    _available = value;
                    _StateChanged();
                }
            }
        }

        /// <summary>
        /// Reuses the label already on the soldier; a new one starts hidden.
        /// </summary>
        public static PlanetSoldierName Setup(PlanetSoldier who)
        {
            if (who == null)
            {
                return null;
            }
            var name = who.GetComponent<PlanetSoldierName>();
            if (name == null)
            {
                name = who.gameObject.AddComponent<PlanetSoldierName>();
                name._Initialize(who);
            }
            return name;
        }

        private void _Initialize(PlanetSoldier who)
        {
            _who = who;
            // Uses the soldier's table text when the soldier has data, and the GameObject name
            // otherwise.
            _text = who.data != null ? Strings.GetSoldierVars(who.data, who.level, "text") : who.name;
            _who.Register0("VisibilityChanged", _StateChanged, false);
            LoadFrom<GameObject>(Strings.GetUIPath("name"));
            _StateChanged();
        }

        private void _StateChanged()
        {
            enabled = _who != null && _available && _who.finalVisible;
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            if (_instTransform != null)
            {
                var label = _instTransform.GetComponentInChildren<UnityEngine.UI.Text>();
                if (label != null)
                {
                    label.text = _text;
                }
            }
            // Sits at the soldier's height on the local Y axis, or at 0 when there is no soldier.
            localPosition = new Vector3(0f, _who != null ? _who.height : 0f, 0f);
            localScale = new Vector3(0.02f, 0.02f, 0.02f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_who != null)
            {
                _who.Unregister0("VisibilityChanged", _StateChanged);
            }
        }
    }
}
