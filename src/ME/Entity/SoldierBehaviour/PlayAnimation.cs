/*
 * Behaviour-tree action that starts the clip when entered and reports Running until _time seconds
 * of updates have passed, then reports Finished.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;

    public class PlayAnimation : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private string _clip;
        private float _time;
        private float _elapsed;

        public PlayAnimation(string clip, float time)
        {
            this._time = time;
            this._clip = clip;
        }

        public override bool Enter()
        {
            _elapsed = this._time;
            this._ctx.PlayAnim(_clip);
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            // With time 1 and ticks of 0.25, the fourth update brings the countdown to 0 and
            // finishes. A time of 0 finishes on the first update.
            return ((_elapsed -= deltaTime) <= 0) ? EBehaviourState.Finished : EBehaviourState.Running;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new PlayAnimation(this._clip,this._time);
        }
    }
}
