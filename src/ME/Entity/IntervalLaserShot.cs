/*
 * Runs a laser beam that sweeps back and forth through 60-degree turns. It starts from the
 * caster's target direction when that target is in another force, or from the caster's forward
 * otherwise. Init fills the timers and directions that SlicedUpdate reads. OnUpdate cuts elapsed
 * time into slices. Each slice counts down the pause and the lifetime, moves the sweep, turns the
 * beam and hits units along it. _histroy is allocated on enable and released on disable, and stops
 * a unit being hit twice within one history period.
 */
using LuaInterface;
using ME.Scene;
using System;
using UnityEngine;
namespace ME.Entity
{
    [LuaBind]
    public class IntervalLaserShot : Shot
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
		private bool _reverse_op;

        private ResultsPool<PlanetSoldier>.Results _histroy;

        public float timeSlice;
        public void Init()
        {
            this._dirSpeed = this._shot_data.speed;
            this._width = this._radius;
            this._time = this._shot_data.time;
            this._end_time = this._shot_data.end_time;
            this._histroyTime_c = this._histroyTime_t = this._shot_data.history;
            // The beam never reaches past the scene diagonal, even if the shot data asks for more.
            this._length = Mathf.Min(_scene.diagonal, _shot_data.distance);
            this._position2d.y = _shot_data.height;
            this._UpdatePosition(_position2d, Vector3.zero);
            PlanetSoldier target = this._caster.target;
            if (target != null && target.forceId != this._caster.forceId)
            {
                // The sweep begins 30 degrees to one side of the aim and ends 30 degrees to the
                // other side, so _angle_t is 60.
                this._dir_b = this._dir_c = MathUtils.Rotate(this._caster.DirectionXZ(target.position2d), -30f);
                this._dir_t = MathUtils.Rotate(this._caster.DirectionXZ(target.position2d), 30f);
            }
            else
            {
                this._dir_b = this._dir_c = MathUtils.Rotate(this._caster.forward, -30f);
                this._dir_t = MathUtils.Rotate(this._caster.forward, 30f);
            }
            this._angle_t = 60f;
            this._angle_c = 0f;
        }
        protected override void _OnTargetChanged()
        {
        }
        /// <summary>
        /// Starts a new turn from the current direction to dir_new, after a hitWait pause.
        /// </summary>
        public void SetPoint(Vector3 dir_new)
        {
            this._dir_b = this._dir_c;
            this._dir_t = dir_new;
            this._angle_t = 60f;
            this._angle_c = 0f;
            this._wait = this._shot_data.hitWait;

            if (_take != null)
                _take.PlayFx(this._shot_data.taxiclick_fx);
        }
        protected override void OnEnabled()
        {
            base.OnEnabled();
            this._histroy = ResultsPool<PlanetSoldier>.Results.New();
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
            base.OnDisabled();
        }
        protected override void OnUpdate(float deltaTime)
        {
            // Example: deltaTime 0.05 with timeSlice 0.02 runs slices of 0.02, 0.02 and 0.01. The
            // loop stops early if a slice releases the shot.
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
            // While paused, a slice only counts down the wait. Lifetime, history and sweep stay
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
            // The sweep moves only while the remaining time is above end_time. _angle_c divided by
            // _angle_t is the Slerp fraction. Example: with speed 120, a 60-degree turn takes 0.5
            // s of unpaused time.
            if (this._angle_c != this._angle_t && this._time > this._end_time)
            {
                this._angle_c += this._dirSpeed * deltaTime;
                if (this._angle_c > this._angle_t)
                {
                    this._angle_c = this._angle_t;
                    if (_take != null)
                        _take.PlayFx(this._shot_data.taxiclose_fx);
					// Flipping _reverse_op makes the next 60-degree turn go the other way.
					// SetPoint sets _angle_c back to 0, so the Slerp below starts from the current
					// direction.
					this._reverse_op = !this._reverse_op;
					this.SetPoint(MathUtils.Rotate(this._dir_c,this._reverse_op ? -60f : 60f));
                }
                this._dir_c = ((this._angle_t != 0f) ? Vector3.Slerp(this._dir_b, this._dir_t, this._angle_c / this._angle_t) : this._dir_t);
            }
            this._OnTanslatePosition(Vector3.zero);
            if (!this._isDisposed && (this._shot_data.mode & EShotMode.NoRotation) == 0)
            {
                Vector3 offset = Vector3.zero;
                Quaternion rotation = Quaternion.identity;
                float extra = 0f;
                _scene.TranslatePositionExtra(this._position2d, ref offset, ref rotation, ref extra);
                _transform.rotation = rotation * Quaternion.LookRotation(this._dir_c);
            }
            ResultsPool<PlanetSoldier>.Results cache = ResultsPool<PlanetSoldier>.Results.New();
            PlanetGrid grid = this._scene.grid;
            // A unit is hit if it is not in _histroy and its distance to the beam segment, less
            // its own radius, is within _width. Hits are gathered first and applied after the
            // range query returns.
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
