/*
 * Moves a shot from its current spot toward its caster once a target soldier is set, then calls
 * _ApplyTo on that soldier and explodes when the shot reaches the caster. OnUpdate turns elapsed
 * time into distance and passes it to SlicedUpdate in steps of at most spaceSlice. Each step
 * checks the caster and the target again, and returns true once the shot is finished so the loop
 * stops.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class CasterShot : Shot
    {
        protected float _wait;
        public float speed;
        public float spaceSlice;

        public void ClearWait()
        {
            _wait = 0;
        }

        /// <summary>
        /// If the target is not a soldier, the shot is released. Otherwise the soldier goes to
        /// _PullObject, and movement is held back for hitWait.
        /// </summary>
        protected override void _OnTargetChanged()
        {
            PlanetSoldier target = null;
            if (_target.TryGetSoldierStrict(out target))
            {
                _wait = _shot_data.hitWait;
                _PullObject(target);
            }
            else
                Release();
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (_wait > 0)
            {
                _wait -= deltaTime;
                if (_wait > 0)
                    return;
                _wait = 0;
                deltaTime += _wait;
            }

            // Example: speed 30 and deltaTime 0.1 give 3 units. With spaceSlice 1 the loop runs
            // steps of 1 and 1, then the last call covers the remaining 1.
            float distance = speed * deltaTime;
            if (spaceSlice <= 0 || distance <= spaceSlice)
                SlicedUpdate(distance);
            else
            {
                while (distance > spaceSlice)
                {
                    if (SlicedUpdate(spaceSlice))
                        return;
                    distance -= spaceSlice;
                }
                SlicedUpdate(distance);
            }
        }

        private bool SlicedUpdate(float distance)
        {
            if (_caster == null)
            {
                Release();
                return true;
            }

            PlanetSoldier target = null;
            if (!_target.TryGetSoldierStrict(out target))
            {
                Release();
                return true;
            }

            Vector3 position2d = _caster.position2d;

            Vector3 moveDir = Vector3.Normalize(_scene.Direction(_position2d, position2d)) * distance;
            // The gap is the caster's DistanceToPoint from the shot, using the target's radius.
            // When this step is at least that long, the shot keeps its place, hits the target and
            // explodes instead of moving.
            float _distance = _caster.DistanceToPoint(_position2d, target.radius);
            float _distance_lack = moveDir.magnitude - _distance;

            if (_distance_lack >= 0)
            {
                _OnSetPosition2d(_position2d, null);
                _ApplyTo(target);
                _ExplodeAt();
                return true;
            }

            Vector3 new_position2d = _position2d + moveDir;
            return !_OnSetPosition2d(new_position2d, null);
        }

        protected virtual bool _OnSetPosition2dFinal(Vector3 new_position2d, PlanetSoldier target)
        {
            _TrySetPosition2d(new_position2d);

            return _hitCount > 0 ? true : _ExplodeAt();
        }

        protected virtual bool _OnSetPosition2d(Vector3 new_position2d, PlanetSoldier target)
        {
            if (_TrySetPosition2d(new_position2d))
            {
                return _hitCount > 0 ? true : _ExplodeAt();
            }
            return _ExplodeAt();
        }
    }
}
