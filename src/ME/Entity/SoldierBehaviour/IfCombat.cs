/*
 * Sequence node gated on the soldier being in combat; out of combat it reports Running without
 * touching its children. The base Enter is first called on the first in-combat tick. Once it
 * succeeds, it is not called again until this node's own Enter resets _notEnter. Leaving and
 * re-entering combat therefore does not repeat the base Enter.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    public class IfCombat : SequenceNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        bool _notEnter;

        public IfCombat(int repeat) : base(repeat)
        {
        }

        public override bool Enter()
        {
            _notEnter = true;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_ctx.inCombat)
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
            var ibn = new IfCombat(_repeat);
            foreach (var node in this._nodes)
            {
                ibn.AddChildNode(node.Clone());
            }
            return ibn;
        }
    }
}
