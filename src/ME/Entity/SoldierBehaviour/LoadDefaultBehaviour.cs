/*
 * Behaviour-tree action that, on its first update, loads behaviour into the soldier from the
 * behaviour field of the soldier's data, then reports Finished. The node holds no settings of its
 * own, so Clone just builds an empty one.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class LoadDefaultBehaviour : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            this._ctx.LoadBehaviour(this._ctx.data.behaviour);
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new LoadDefaultBehaviour();
        }
    }
}
