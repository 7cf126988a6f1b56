/*
 * Behaviour-tree action that aims the soldier's intention at its master. If the soldier's current
 * intended soldier is already the master, the node keeps Running. Otherwise it pushes a soldier
 * intention toward the master and finishes in the same tick.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT.Generic;

    public class MoveToMaster : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            return true;
        }

        public override AI.BT.EBehaviourState Update(float deltaTime)
        {
            if (this._ctx.shapes.GetIntentSoldier() == _ctx.master)
            {
                return AI.BT.EBehaviourState.Running;
            }
            this._ctx.shapes.PushSoldierIntention(true, this._ctx.master, 0, false);
            return AI.BT.EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new MoveToMaster();
        }
    }
}
