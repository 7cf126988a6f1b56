/*
 * Homes a shot on a target soldier's hit point, waiting hitWait after each target change before it
 * moves. OnUpdate turns time into distance and splits it into steps of at most spaceSlice. Each
 * step aims at the soldier again, or releases the shot if the soldier is gone. Contact within
 * _radius counts down _hitCount without calling _ApplyTo, and the shot explodes once the count is
 * spent.
 */
using System;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class TargetPositionShot : Shot
    {
		private Vector3 _localPosition;
		protected float _wait;
		public float speed;
		public float spaceSlice;
		public void ClearWait()
		{
			this._wait = 0f;
		}

        protected override void _OnTargetChanged()
        {
            PlanetSoldier target = null;
            if (_target.TryGetSoldierStrict(out target))
            {
				// The hit offset is read once per target change and added to each aim point after
				// that.
				_localPosition = target.GetLocalPosition("hit");
                _wait = _shot_data.hitWait;
            }
            else
                Release();
        }

        protected override void OnUpdate(float deltaTime)
        {
			if (this._wait > 0f)
			{
				this._wait -= deltaTime;
				if (this._wait > 0f)
				{
					return;
				}
				this._wait = 0f;
				deltaTime += this._wait;
			}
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
            PlanetSoldier target = null;
            if (!_target.TryGetSoldierStrict(out target))
            {
                Release();
                return true;
            }

			Vector3 pos_final = target.position2d;

            // The aim point sits at the soldier's x and z, at clearance plus 35 percent of its
            // height, plus the hit offset.
            Vector3 position = new Vector3(pos_final.x, target.clearance + target.height * 0.35f, pos_final.z) +
                _localPosition;

            Vector3 moveDir = Vector3.Normalize(_scene.Direction(_position2d, position)) * distance;
			float _distance = _scene.Distance(_position2d, position);
			float _distance_lack = moveDir.magnitude - _distance;
            
			// When this step would reach the aim point, the shot goes to the soldier's ground
			// position instead.
			if (_distance_lack >= 0)
			{
				return !_OnSetPosition2d(pos_final, target);
			}

			Vector3 new_position2d = _position2d + moveDir;
			return !_OnSetPosition2d(new_position2d, target);
		}

		protected virtual bool _OnSetPosition2dFinal(Vector3 new_position2d, PlanetSoldier target)
		{
			_TrySetPosition2d(new_position2d, Vector3.zero);

			if (_hitCount > 0)
			{
				if (target.DistanceToPoint(new_position2d, _radius) <= 0)
					this._ApplyTo(target);
			}
			return _hitCount > 0 ? true : _ExplodeAt();
		}

        protected virtual bool _OnSetPosition2d(Vector3 new_position2d, PlanetSoldier target)
        {
            if (_TrySetPosition2d(new_position2d, Vector3.zero))
            {
                if (_hitCount > 0)
                {
                    if (target.DistanceToPoint(new_position2d, _radius) <= 0)
                        _hitCount--;
                }
                return _hitCount > 0 ? true : _ExplodeAt();
            }
            return _ExplodeAt();
        }
    }
}
