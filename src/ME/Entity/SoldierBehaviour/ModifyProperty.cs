/*
 * Behaviour-tree action that multiplies one named float property of the soldier by a fixed factor
 * on its first update, then finishes. Each run scales the current value, so repeated runs
 * compound. For example, 200 with factor 0.5 becomes 100, and running the node again gives 50.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;

    public class ModifyProperty : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private string _propertyAlias;
        private float _percent;

        public ModifyProperty(string propertyAlias, float percent)
        {
            this._propertyAlias = propertyAlias;
            this._percent = percent;
        }

        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            this._ctx.properties.SetFloat(_propertyAlias, this._ctx.properties.GetFloat(this._propertyAlias) * this._percent);
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new ModifyProperty(this._propertyAlias, this._percent);
        }
    }
}
