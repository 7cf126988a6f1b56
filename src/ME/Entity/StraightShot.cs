/*
 * Moves a shot at constant velocity toward its target and strikes units it passes until its hit
 * count or travel distance runs out. _OnTargetChanged sets speed2d from the target's XZ direction.
 * OnUpdate cuts time into slices. _OnSetPosition2d, which subclasses override, scans the radius
 * and applies hits. _cache, allocated in OnEnabled and released in OnDisabled, keeps the units
 * found by the last scan.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class StraightShot : Shot
    {
        protected float _distance;

        protected ResultsPool<PlanetSoldier>.Results _cache;

        public bool _set_vpos;
        public Vector3 _set_vpos_val;

        public float distanceMax;
        public Vector3 speed2d;
        public float speed;
        public float timeSlice;

        protected override void OnEnabled()
        {
            _cache = ResultsPool<PlanetSoldier>.Results.New();
            base.OnEnabled();
        }

        protected override void OnDisabled()
        {
            _cache.Release();
            _cache = null;
            base.OnDisabled();
        }

        protected override void OnUpdate(float deltaTime)
        {
            float distance = deltaTime;
            // Example: speed 20 and timeSlice 0.01 limit each step to 0.2 units, so hits are
            // checked at points at most 0.2 apart.
            if (timeSlice <= 0 || distance <= timeSlice)
                SlicedUpdate(distance);
            else
            {
                while (distance > timeSlice)
                {
                    if (SlicedUpdate(timeSlice))
                        return;
                    distance -= timeSlice;
                }
                SlicedUpdate(distance);
            }
        }

        private bool SlicedUpdate(float deltaTime)
        {
            Vector3 moveDir = speed2d * deltaTime;

            // Distance travelled is counted from the scalar speed, not from the length of speed2d.
            _distance += speed * deltaTime;
            Vector3 new_position2d;
            if (distanceMax > 0)
            {
                float _distance_lack = _distance - distanceMax;
                if (_distance_lack >= 0)
                {
                    // With _set_vpos, the shot snaps to _set_vpos_val, explodes and is released.
                    // Otherwise the result of _ExplodeAt decides whether slicing goes on.
                    if (_set_vpos)
                    {
                        _TrySetPosition2d(_set_vpos_val);
                        _ExplodeAt();
                        Release();
                        return true;
                    }
                    return !_ExplodeAt();
                }
            }

            new_position2d = _position2d + moveDir;
            return !_OnSetPosition2d(deltaTime, new_position2d);
        }

        protected virtual bool _OnSetPosition2d(float deltaTime, Vector3 new_position2d)
        {
            if (_TrySetPosition2d(new_position2d))
            {
                if (_hitCount > 0)
                {
                    ResultsPool<PlanetSoldier>.Results templist = ResultsPool<PlanetSoldier>.Results.New();
                    _scene.ForRangeAccurate(_localId, _forceId, _apply, _position2d, _radius, delegate (PlanetSoldier every)
                    {
                        if (_pulled != null && _pulled.Contains(every))
                        {
                            return;
                        }

                        templist.Add(every);
                    });

                    int count = templist.Count;
                    for (int i = 0; i < count; i++)
                    {
                        PlanetSoldier every = templist[i];
                        // A unit found on the previous step is skipped, so a unit that stays
                        // inside the radius is hit once. The cache is then replaced with this
                        // step's set.
                        if (!_cache.Contains(every))
                        {
                            _ApplyTo(every);
                        }
                    }

                    _cache.Clear();
                    _cache.AddRange(templist);

                    templist.Clear();
                }
                return _hitCount > 0 ? true : _ExplodeAt();
            }
            return _ExplodeAt();
        }

        protected override void _OnTargetChanged()
        {
            // A soldier target sets the aim to the soldier's position and a position target sets
            // it to that point. With no target the shot is released.
            PlanetSoldier target = null;
            if (_target.TryGetSoldierStrict(out target))
            {
                speed2d = Vector3.Normalize(_scene.DirectionXZ(_position2d, target.position2d)) * speed;
            }
            else
            {
                Vector3 targetPos;
                if (_target.TryGetPositionStrict(out targetPos))
                {
                    speed2d = Vector3.Normalize(_scene.DirectionXZ(_position2d, targetPos)) * speed;
                }
                else
                    Release();
            }
        }
    }
}
