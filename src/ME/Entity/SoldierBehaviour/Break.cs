/*
 * Behaviour-tree action that changes nothing on the soldier and reports EBehaviourState.Break on
 * every update. What that state does is decided by the enclosing node.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class Break : ActionNode<PlanetSoldier>
    {
        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            return EBehaviourState.Break;
        }

        public override void SetupContext(PlanetSoldier context)
        {
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new Break();
        }
    }
}
