/*
 * Moves a shot in a straight line along a direction the player can reset by clicking, up to
 * clickCount times, until its lifetime or travel distance runs out. Init copies the shot data.
 * OnEnabled allocates the hit cache and subscribes to PlayerClick, and OnDisabled undoes both.
 * OnUpdate cuts time into slices. _OnSetPosition2d scans the enlarged radius at most once per hit
 * interval, and between scans the shot moves at a scaled speed.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class ManualStraightShot : Shot
    {
        private float _time;
        protected ResultsPool<PlanetSoldier>.Results _cache;
        private int _click;
        private float _speed;
        private float _speed_fact;
        private float _wait;
        private Vector3 _dir;
        private float _dist_c, _dist_t;
        private float _hitInterval;
        private float _hitTime;
        float _timeSlice;

        public void Init()
        {
            _hitInterval = _shot_data.history;
            // The hit radius is four times the data radius, but the slice length uses the plain
            // radius. Example: radius 0.5 and speed 10 give 0.05 s slices, so at base speed each
            // step moves at most 0.5.
            _radius = _shot_data.radius * 4f;
            _click = _shot_data.clickCount;
            _time = _shot_data.time;
            _dist_t = _shot_data.distance;
            _speed = _shot_data.speed;
            _speed_fact = _shot_data.speed_fact;
            _timeSlice = _shot_data.radius / _shot_data.speed;

            _wait = 0f;
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            _cache = ResultsPool<PlanetSoldier>.Results.New();

            if (this._scene != null)
                this._scene.RegisterEvt("PlayerClick", _OnPlayerClick, false);
        }

        protected override void OnDisabled()
        {
            _cache.Release();
            _cache = null;

            if (this._scene != null)
                this._scene.UnregisterEvt("PlayerClick", _OnPlayerClick);

            base.OnDisabled();
        }

        public void SetDirection(Vector3 dir)
        {
            // _dir is assigned only here. Until then it stays zero, so the shot holds still while
            // its time and distance keep counting. Each redirect pauses movement for hitWait.
            _dir = Vector3.Normalize(dir);
            this._wait = this._shot_data.hitWait;

            _SetRotation3d(dir);
        }

        void _OnPlayerClick(object arg0)
        {
            // Clicks after clickCount is used up are ignored.
            if (_click > 0 && this._scene != null)
            {
                _click--;
                SetDirection(_scene.Direction(_position2d, (Vector3)arg0));
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            float distance = deltaTime;
            if (_timeSlice <= 0 || distance <= _timeSlice)
                SlicedUpdate(distance);
            else
            {
                while (distance > _timeSlice)
                {
                    if (SlicedUpdate(_timeSlice))
                        return;
                    distance -= _timeSlice;
                }
                SlicedUpdate(distance);
            }
        }

        private bool SlicedUpdate(float deltaTime)
        {
            if (_wait > 0)
            {
                _wait -= deltaTime;
                return false;
            }

            // _hitTime drops here only, once per step; _OnSetPosition2d reads it for the hit check.
            _hitTime -= deltaTime;
            _time -= deltaTime;

            if (_time <= 0f)
            {
                this.Release();
                return true;
            }
            // For the hit interval after each scan, the step is scaled by speed_fact. Example:
            // speed 10, speed_fact 0.5 and interval 0.2 cover 1 unit in that window instead of 2.
            float delta_dist = this._time > 0 ? _speed * deltaTime : 0f;
            if (_hitTime > 0)
            {
                delta_dist *= _speed_fact;
            }
            _dist_c += delta_dist;
            // Reaching the data distance releases the shot without exploding.
            if (_dist_c >= _dist_t)
            {
                Release();
                return true;
            }

            Vector3 position2d = _position2d;
            Vector3 new_position2d = position2d + (_dir * delta_dist);

            return !_OnSetPosition2d(deltaTime, new_position2d);
        }

        protected bool _OnSetPosition2d(float deltaTime, Vector3 new_position2d)
        {
            if (_TrySetPosition2d(new_position2d))
            {
                if (_hitCount > 0)
                {
                    if (_hitTime > 0f)
                    {
                        return true;
                    }
                    // _hitTime resets on every scan, whether or not a unit was found, so scans
                    // come at most once per interval.
                    _hitTime = _hitInterval;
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
                        // _cache holds the units from the previous scan, so a unit found in
                        // back-to-back scans is hit once. If it leaves the radius and comes back,
                        // it can be hit again.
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

        }
    }
}
