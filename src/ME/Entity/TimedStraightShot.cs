/*
 * Moves a shot in a straight line toward its target so that it arrives after `time` seconds, then
 * explodes, lingers for the shot data's end_time and releases itself. Each target change fixes the
 * start point, direction and speed, and OnUpdate waits out hitWait, spends `time` and advances
 * along that fixed line.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
	[LuaBind]
	public class TimedStraightShot : Shot
	{
		protected float _wait;

		/// <summary>
		/// Counts down after the explosion; while it is positive, updates only tick it and then
		/// release the shot.
		/// </summary>
		protected float _end_time;

		private float _speed;

		private Vector3 _basePos;
		private Vector3 _baseDir;

		public float time;

		public float spaceSlice;

		public void ClearWait()
		{
			_wait = 0f;
		}

		protected override void _OnTargetChanged()
		{
			PlanetSoldier soldier1;
			if (_target.TryGetSoldierStrict(out soldier1))
			{
				_wait = _shot_data.hitWait;
				_basePos = _position2d;
				_baseDir = Vector3.Normalize(_scene.DirectionXZ(_position2d, soldier1.position2d));
				// Speed spreads the surface-to-surface gap over time: a distance of 10, target
				// radius 1, own radius 0.5 and time 2 give (10 - 1 - 0.5) / 2 = 4.25 per second; a
				// time of 0 gives speed 0.
				_speed = time != 0 ? (_scene.Distance(_position2d, soldier1.position2d) - soldier1.radius - _radius) / time : 0;
				return;
			}
			Vector3 pos2d;
			float r;
			if (_target.TryGetPositionStrict(out pos2d, out r))
			{
				_wait = _shot_data.hitWait;
				_basePos = _position2d;
				_baseDir = Vector3.Normalize(_scene.DirectionXZ(_position2d, pos2d));
				_speed = time != 0 ? (_scene.Distance(_position2d, pos2d) - r - _radius) / time : 0;
				return;
			}
			// A target that yields neither a soldier nor a position releases the shot.
			Release();
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (_end_time > 0f)
			{
				_end_time -= deltaTime;
				if (_end_time > 0f)
					return;
				Release();
				return;
			}

			Vector3 pos2d;
			if (!_target.TryGetPosition(out pos2d))
			{
				Release();
				return;
			}

			if (_wait > 0f)
			{
				_wait -= deltaTime;
				if (_wait > 0f)
					return;
				// Carries the overshoot into this frame's move: _wait 0.05 with deltaTime 0.1
				// leaves _wait at -0.05, so the shot moves for 0.05.
				deltaTime += _wait;
				_wait = 0f;
			}

			// The public time field is used up here, counting down to the explosion.
			time -= deltaTime;
			if (time <= 0)
			{
				_ExplodeAt(false);
				_end_time = _shot_data.end_time;
				return;
			}

			_basePos += _baseDir * _speed * deltaTime;
			_TrySetPosition2d(_basePos);
		}
	}
}
