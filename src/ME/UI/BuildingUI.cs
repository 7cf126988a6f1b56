/*
 * Base for building popups: SetBuildingInfo stores the building and service, then calls the
 * virtual Init that subclasses fill in.
 */
using UnityEngine;
using ME.Entity;

namespace ME.UI
{
    public abstract class BuildingUI : Frame
    {
        public PlanetSoldier soldier { get; set; }

        public Service service { get; set; }

        public void SetBuildingInfo(PlanetSoldier soldier, Service service)
        {
            this.soldier = soldier;
            this.service = service;
            Init();
        }

        public virtual void Init()
        { }

        /// <summary>
        /// Destroys the nearest enclosing UIProxy's object, which removes the whole popup, or this
        /// object if there is no UIProxy.
        /// </summary>
        public override void Close()
        {
            base.Close();
            var go = gameObject.GetComponentInParent<UIProxy>();
            if (go != null)
                GameObject.DestroyImmediate(go.gameObject);
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }
        }   
    }
}
