/*
 * Runs a laser beam that starts on the caster's enemy target or on the caster's forward, then
 * turns toward points from player clicks or target changes. OnEnabled subscribes to PlayerClick
 * and allocates _histroy, and OnDisabled undoes both, so the two must stay paired. SetPoint sets
 * up each turn. OnUpdate cuts time into slices, and each slice counts down the pause and the
 * lifetime, turns the beam toward its aim and hits units along it once per history period.
 */
using LuaInterface;
using ME.Scene;
using System;
using UnityEngine;
namespace ME.Entity
{
    [LuaBind]
    public class ManualLaserShot : Shot
    {
        private float _length;
        private float _width;
        private Vector3 _dir_t;
        private Vector3 _dir_c;
        private Vector3 _dir_b;
        private float _angle_t;
        private float _angle_c;
        private float _wait;
        private float _dirSpeed;
        private float _histroyTime_t;
        private float _histroyTime_c;
        private float _time;
        private float _end_time;

        private ResultsPool<PlanetSoldier>.Results _histroy;

        public float timeSlice;
        public void Init()
        {
            this._dirSpeed = this._shot_data.speed;
            this._width = this._radius;
            this._time = this._shot_data.time;
            this._end_time = this._shot_data.end_time;
            this._histroyTime_c = this._histroyTime_t = this._shot_data.history;
            this._length = Mathf.Min(_scene.diagonal, _shot_data.distance);
            PlanetSoldier target = this._caster.target;
            if (target != null && target.forceId != this._caster.forceId)
            {
                // Start, current and goal directions are the same here, so no turn is pending.
                this._dir_b = this._dir_t = this._dir_c = Vector3.Normalize(this._caster.DirectionXZ(target.position2d));
            }
            else
            {
                this._dir_b = this._dir_t = this._dir_c = Vector3.Normalize(this._caster.forward);
            }
            this._angle_t = this._angle_c = 0f;
            this._position2d.y = _shot_data.height;
            this._UpdatePosition(_position2d, Vector3.zero);
        }
        /// <summary>
        /// A soldier target aims the beam at the soldier's position and a position target aims it
        /// at that point. With neither, the shot is released.
        /// </summary>
        protected override void _OnTargetChanged()
        {
            PlanetSoldier target = null;
            if (_target.TryGetSoldierStrict(out target))
            {
                SetPoint(target.position2d);
            }
            else
            {
                Vector3 targetPos;
                if (_target.TryGetPositionStrict(out targetPos))
                {
                    SetPoint(targetPos);
                }
                else
                    Release();
            }
        }
        /// <summary>
        /// Turns from the current direction over the angle to target_point. Example: current 0
        /// degrees and target at 90 give _angle_t 90, and with speed 180 the turn takes 0.5 s after
        /// the hitWait pause. An aim straight along the beam gives 0, so no turn runs.
        /// </summary>
        public void SetPoint(Vector3 target_point)
        {
            this._dir_b = this._dir_c;
            this._dir_t = Vector3.Normalize(this._scene.Direction(this._position2d, target_point));
            this._angle_t = Vector3.Angle(this._dir_c, this._dir_t);
            this._angle_c = 0f;
            this._wait = this._shot_data.hitWait;

            if (_take != null)
                _take.PlayFx(this._shot_data.taxiclick_fx);
        }
        protected override void OnEnabled()
        {
            base.OnEnabled();
            this._histroy = ResultsPool<PlanetSoldier>.Results.New();

            if (this._scene != null)
                this._scene.RegisterEvt("PlayerClick", _OnPlayerClick, false);

            this._SetRotation3d(this._dir_t);
            if (_take != null)
                _take.PlayFx(this._shot_data.taxiclick_fx);
        }
        protected override void OnDisabled()
        {
            if (this._histroy != null)
            {
                this._histroy.Release();
                this._histroy = null;
            }

            if (this._scene != null)
                this._scene.UnregisterEvt("PlayerClick", _OnPlayerClick);

            base.OnDisabled();
        }

        /// <summary>
        /// The click payload is cast to a Vector3 point and passed to SetTargetPosition.
        /// </summary>
        void _OnPlayerClick(object arg0)
        {
            SetTargetPosition((Vector3)arg0);
        }

        protected override void OnUpdate(float deltaTime)
        {
            float distance = deltaTime;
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
            // While paused, a slice only counts down the wait. Lifetime, history and turning stay
            // frozen, and no unit is hit.
            if (this._wait > 0f)
            {
                this._wait -= deltaTime;
                return false;
            }
            this._time -= deltaTime;
            if (this._time <= 0f)
            {
                this.Release();
                return true;
            }
            this._histroyTime_c -= deltaTime;
            if (this._histroyTime_c <= 0f)
            {
                this._histroyTime_c = this._histroyTime_t;
                this._ClearHistory();
            }
            // Turning stops once the goal angle is reached or the remaining time falls to
            // end_time. Any overshoot is clamped to _angle_t and plays the close effect.
            if (this._angle_c != this._angle_t && this._time > this._end_time)
            {
                this._angle_c += this._dirSpeed * deltaTime;
                if (this._angle_c > this._angle_t)
                {
                    this._angle_c = this._angle_t;
                    if (_take != null)
                        _take.PlayFx(this._shot_data.taxiclose_fx);
                }
                this._dir_c = ((this._angle_t != 0f) ? Vector3.Slerp(this._dir_b, this._dir_t, this._angle_c / this._angle_t) : this._dir_t);
            }
            this._OnTanslatePosition(Vector3.zero);
            this._SetRotation3d(this._dir_c);
            ResultsPool<PlanetSoldier>.Results cache = ResultsPool<PlanetSoldier>.Results.New();
            PlanetGrid grid = this._scene.grid;
            // A unit is hit if it is not in _histroy and its distance to the beam segment, minus
            // its radius, is within _width. Hits are applied after the range query finishes.
            this._scene.ForRange(this._localId, this._forceId, this._apply, this._position2d, this._length, delegate (Vector3 from, PlanetSoldier every)
            {
                if (!this._histroy.Contains(every))
                {
                    float dist = grid.PointToSegment(every.position2d, this._position2d, this._dir_c, this._length) - every.radius;
                    if (dist <= this._width)
                    {
                        cache.Add(every);
                        this._histroy.Add(every);
                    }
                }
            });
            int count = cache.Count;
            for (int i = 0; i < count; i++)
            {
                PlanetSoldier target = cache[i];
                this._ApplyTo(target);
            }
            cache.Release();

            return false;
        }
        private void _ClearHistory()
        {
            _histroy.Clear();
        }
    }
}
