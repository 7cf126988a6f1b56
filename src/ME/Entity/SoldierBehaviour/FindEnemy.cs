/*
 * Behaviour-tree action that asks the soldier to use any available ability when it sees a soldier
 * of another force. It finishes only when UseAny succeeds. Having no enemy in view, or a failed
 * UseAny, both give Skip.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    /// <summary>
    /// 发现附近敌人
    /// </summary>
    public class FindEnemy : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_ctx.HasOtherForceInView() == true)
            {
                return _ctx.UseAny() ? EBehaviourState.Finished : EBehaviourState.Skip;
            }
            return EBehaviourState.Skip;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new FindEnemy();
        }
    }
}
