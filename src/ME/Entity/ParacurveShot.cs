/*
 * Flies a shot along a flat velocity toward a target and lifts it on a parabola that peaks at
 * height halfway through distanceMax. _OnTargetChanged points speed2d at the target. OnUpdate
 * reads the target position once per frame, or releases the shot if there is none, and passes that
 * position to each slice. _OnSetPosition2d sets the arc height and explodes within _radius of it.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class ParacurveShot : Shot
    {
        public Vector3 offset;
        public float height;
        protected float _distance;
        public float distanceMax;
        public Vector3 speed2d;
        public float speed;
        public float timeSlice;

        protected override void OnUpdate(float deltaTime)
        {
            Vector3 target_position;
            if (!_target.TryGetPositionStrict(out target_position))
            {
                Release();
                return;
            }

            float distance = deltaTime;
            if (timeSlice <= 0 || distance <= timeSlice)
                SlicedUpdate(distance, target_position);
            else
            {
                while (distance > timeSlice)
                {
                    if (SlicedUpdate(timeSlice, target_position))
                        return;
                    distance -= timeSlice;
                }
                SlicedUpdate(distance, target_position);
            }
        }

        private bool SlicedUpdate(float deltaTime, Vector3 target_position)
        {
            Vector3 moveDir = speed2d * deltaTime;

            _distance += moveDir.magnitude;
            Vector3 new_position2d;
            if (distanceMax > 0)
            {
                float _distance_lack = _distance - distanceMax;
                if (_distance_lack >= 0)
                {
                    // On the slice that passes distanceMax, the step is pulled back along the
                    // velocity by the overshoot. Example: 0.5 past the end moves the shot 0.5 less
                    // than moveDir.
                    new_position2d = _position2d + moveDir - Vector3.Normalize(speed2d) * _distance_lack;
                    return !_OnSetPosition2d(deltaTime, new_position2d, target_position);
                }
            }

            new_position2d = _position2d + moveDir;
            return !_OnSetPosition2d(deltaTime, new_position2d, target_position);
        }

        protected bool _OnSetPosition2d(float deltaTime, Vector3 new_position2d, Vector3 target_position)
        {
            // ratio is the fraction of distanceMax covered; an arc of no length counts as covered.
            float ratio = distanceMax > 0 ? _distance / distanceMax : 1f;

            // x runs from -1 to 1 over the flight, so y is 0 at both ends and height at the
            // middle. Example: ratio 0.25 gives x -0.5 and y 0.75 times height. The offset fades
            // by the same ratio.
            float x = (ratio - 0.5f) * 2;
            new_position2d.y = (-x * x + 1) * height;

            if (_TrySetPosition2d(new_position2d, offset * (1 - ratio)))
            {
                if (_scene.Distance(target_position, new_position2d) <= _radius)
                    return _ExplodeAt();

                return true;
            }
            return _ExplodeAt();
        }

        /// <summary>
        /// With neither a soldier nor a position target, speed2d keeps its old value. OnUpdate then
        /// releases the shot at its next check.
        /// </summary>
        protected override void _OnTargetChanged()
        {
            PlanetSoldier target = null;
            if (_target.TryGetSoldierStrict(out target))
            {
                speed2d = Vector3.Normalize(_scene.Direction(_position2d, target.position2d)) * speed;
            }
            else
            {
                Vector3 targetPos;
                if (_target.TryGetPositionStrict(out targetPos))
                {
                    speed2d = Vector3.Normalize(_scene.Direction(_position2d, targetPos)) * speed;
                }
            }
        }
    }
}
