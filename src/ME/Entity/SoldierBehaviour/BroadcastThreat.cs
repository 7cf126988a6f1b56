/*
 * Behaviour-tree action that runs in a single tick. It asks the soldier's threat list for a
 * soldier of another force and, if one is found, broadcasts it as a threat through the soldier. It
 * then finishes.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;

    /// <summary>
    /// 传播威胁
    /// </summary>
    public class BroadcastThreat : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            var soldier = _ctx.threats.SearchAutoIgnoreTaunting(soldier1 => soldier1.forceId != _ctx.forceId);
            if (soldier != null)
            {
                _ctx.BroadcastThreat(soldier);
            }

            // Runs whether or not a threat was found, so every update interrupts the soldier's
            // shapes.
            _ctx.shapes.InterruptAny(_ctx, true);

            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new BroadcastThreat();
        }
    }
}
