/*
 * Behaviour-tree action that waits for the soldier's intention queue to empty and then calls OnDie
 * on the soldier. Every update before that reports Running, and the update that finds zero
 * intentions kills the soldier and reports Finished.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT.Generic;

    /// <summary>
    /// 对父类进行增加点
    /// </summary>
    public class AddPointToMaster : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            return true;
        }

        public override AI.BT.EBehaviourState Update(float deltaTime)
        {
            if (_ctx.shapes.intentCount == 0)
            {
                _ctx.OnDie();
                return AI.BT.EBehaviourState.Finished;
            }
            return AI.BT.EBehaviourState.Running;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new AddPointToMaster();
        }
    }
}
