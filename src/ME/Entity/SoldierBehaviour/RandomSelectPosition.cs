/*
 * Behaviour-tree action that, on Enter, picks a random point exactly _distance from the soldier in
 * the XZ plane, keeps the soldier's height and pushes that point as an intention. Enter returns
 * false if no point free of barriers turns up, and Update finishes at once.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT.Generic;
    using UnityEngine;

    public class RandomSelectPosition : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private float _distance;

        public RandomSelectPosition(float distance)
        {
            _distance = distance;
        }

        public override bool Enter()
        {
            Vector3 pos = Vector3.zero;
            float rad = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
            // Sin drives x and cos drives z, so an angle of 0 gives the point straight along +z:
            // (x, y, z + distance).
            pos.x = _ctx.position2d.x + this._distance * Mathf.Sin(rad);
            pos.y = _ctx.position2d.y;
            pos.z = _ctx.position2d.z + this._distance * Mathf.Cos(rad);
            // New random angles are tried, a limited number of times, until a point without a barrier is found.
            int attempts = 0;
            while(_ctx.HasBarrier(pos))
            {
                // The first point plus 32 retries means 33 points are tested before Enter gives up
                // and returns false.
                if (++attempts > 32)
                {
                    return false;
                }
                rad = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
                pos.x = _ctx.position2d.x + this._distance * Mathf.Sin(rad);
                pos.y = _ctx.position2d.y;
                pos.z = _ctx.position2d.z + this._distance * Mathf.Cos(rad);
            }

            _ctx.shapes.PushPointIntention(false, pos, 5);
            return true;
        }

        public override AI.BT.EBehaviourState Update(float deltaTime)
        {
            return AI.BT.EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new RandomSelectPosition(_distance);
        }
    }
}
