/*
 * Behaviour-tree action that never finishes. Every _time seconds it plays the idle clip with a
 * one-in-two chance, but only while the soldier is out of combat.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;

    public class PeroidIdle : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private string _clip;
        private float _time;
        private float _elapsed;

        public PeroidIdle(string clip, float time)
        {
            this._time = time;
            this._clip = clip;
        }

        public override bool Enter()
        {
            _elapsed = this._time;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if ((this._elapsed -= deltaTime) <= 0)
            {
                // The countdown restarts from the full period rather than keeping the overshoot.
                // With period 3 and ticks of 0.4, the clip is considered every 3.2 seconds.
                _elapsed = _time;
                if(!this._ctx.inCombat && UnityEngine.Random.value > 0.5f)
                {
                    this._ctx.PlayAnim(_clip);
                }
            }
            return EBehaviourState.Running;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new PeroidIdle(this._clip,this._time);
        }
    }
}
