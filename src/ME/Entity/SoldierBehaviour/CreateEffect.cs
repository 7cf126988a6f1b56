/*
 * Behaviour-tree action that plays the effect with the configured id on the soldier during its
 * first update and finishes in that same tick. Clone copies only the id, so the context must come
 * again from SetupContext.
 */
using ME.AI.BT;
using ME.AI.BT.Generic;
using UnityEngine;

namespace ME.Entity.SoldierBehaviour
{
    public class CreateEffect : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private int _id;
        public CreateEffect(int id)
        {
            _id = id;
        }
        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            _ctx.PlayFx(_id);
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new CreateEffect(this._id);
        }
    }
}
