/*
 * Sequence node that runs its children only while the soldier's behave value equals the configured
 * one; otherwise it waits and reports Running. The base Enter is deferred to the first tick the
 * condition holds. It is retried every tick until it returns true, while base.Update runs in
 * either case.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class IfBehave : SequenceNode<PlanetSoldier>
    {
        ESoldierBehave _behave;
        PlanetSoldier _ctx;
        bool _notEnter;

        public IfBehave(ESoldierBehave behave, int repeat) : base(repeat)
        {
            _behave = behave;
        }

        public override bool Enter()
        {
            _notEnter = true;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_ctx.behave == _behave)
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
            // Copies the behave value and repeat count and clones each child, so the copy holds
            // its own node state.
            var ibn = new IfBehave(this._behave,_repeat);
            foreach (var node in this._nodes)
            {
                ibn.AddChildNode(node.Clone());
            }
            return ibn;
        }
    }
}
