/*
 * Behaviour-tree action that leaves the soldier untouched: it ignores the context it is given and
 * reports Finished on its first update, completing in a single tick.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class ClearSameForceIntent : ActionNode<PlanetSoldier>
    {
        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new ClearSameForceIntent();
        }
    }
}
