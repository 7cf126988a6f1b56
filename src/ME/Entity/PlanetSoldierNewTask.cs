using UnityEngine;
using ME.UI;

namespace ME.Entity
{
    /// <summary>
    /// New-task mark over an NPC; the owner removes the component once the task is taken.
    /// </summary>
    public class PlanetSoldierNewTask : UIProxy
    {
        private PlanetSoldier _who;

        public PlanetSoldier who { get { return _who; } }

        /// <summary>
        /// Adds the mark once; a second call returns the mark already there.
        /// </summary>
        public static PlanetSoldierNewTask Setup(PlanetSoldier who)
        {
            if (who == null)
            {
                return null;
            }
            var mark = who.GetComponent<PlanetSoldierNewTask>();
            if (mark == null)
            {
                mark = who.gameObject.AddComponent<PlanetSoldierNewTask>();
                mark._who = who;
                who.Register0("VisibilityChanged", mark._StateChanged, false);
                mark.LoadFrom<GameObject>(Strings.GetUIPath("newtask"));
                mark._StateChanged();
            }
            return mark;
        }

        private void _StateChanged()
        {
            enabled = _who != null && _who.finalVisible;
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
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
