/*
 * Sequence node, the mirror of IfNotState, that runs its children only while the soldier's
 * volatile state equals the configured one, and otherwise reports Running. The base Enter is
 * deferred to the first tick the state matches. After it succeeds it is not repeated until this
 * node's own Enter runs again.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class IfState : SequenceNode<PlanetSoldier>
    {
        private EVolatileState _state;
        private PlanetSoldier _ctx;
        private bool _notEnter;

        public IfState(EVolatileState behave, int repeat) : base(repeat)
        {
            _state = behave;
        }

        public override bool Enter()
        {
            _notEnter = true;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_ctx.volatileState == _state)
            {
                if (_notEnter && base.Enter())
                {
                    _notEnter = false;
                }
                return base.Update(deltaTime);
            }
            return EBehaviourState.Running;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
            base.SetupContext(context);
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            // Copies the state and repeat count and clones each child; the context must be
            // supplied again through SetupContext.
            var ibn = new IfState(_state, _repeat);
            foreach (var node in this._nodes)
            {
                ibn.AddChildNode(node.Clone());
            }
            return ibn;
        }
    }
}
