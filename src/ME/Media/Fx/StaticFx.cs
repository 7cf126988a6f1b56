/*
 * Creates a PlanetStaticFx in the active scene and configures it with the stored scale, the
 * parent's size and time scales, a position or a soldier to follow, a delayed enable and a timed
 * destroy, then registers it with the parent container. The soldier overloads return null when
 * there is no receiver and otherwise use its position; the position overload uses pos2d_r.
 */
using ME.Entity;
using ME.Media.Helper;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// An effect model standing on the ground at the receiver (following it when follow is set),
	/// shown after delay and removed time seconds later; with time 0 it lasts as long as its
	/// container.
	/// </summary>
	public class StaticFx : IEffectEntry
	{
		private string _path;
		private float _time;
		private float _delay;
		private float _scale;
		private float _randomOffset;
		private bool _follow;

		public StaticFx(string path, float time, float delay, float scale, float randomOffset, bool follow)
		{
			_path = path;
			_time = time;
			_delay = delay;
			_scale = scale;
			_randomOffset = randomOffset;
			_follow = follow;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			return who_r != null ? _Instantiate(parent, who_r.position2d, who_r) : null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			return who_r != null ? _Instantiate(parent, who_r.position2d, who_r) : null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return _Instantiate(parent, pos2d_r, null);
		}

		private IEffectRuntime _Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d, PlanetSoldier who)
		{
			var scene = GameStory.GetActiveScene();
			if (scene == null)
			{
				return null;
			}
			var fx = PlanetStaticFx.CreateStaticFx(scene, _path);
			if (fx == null)
			{
				return null;
			}
			fx.scale = _scale;
			fx.sizeScale = parent != null ? parent.sizeScale : 1f;
			fx.timeScale = parent != null ? parent.timeScale : 1f;
			if (_follow && who != null)
			{
				fx.SetSoldier(who);
			}
			else
			{
				// The offset applies only to a fixed position, and the circle's y goes on the z
				// axis of the ground plane; with randomOffset 2, the point moves up to 2 units.
				if (_randomOffset > 0f)
				{
					Vector2 offset = Random.insideUnitCircle * _randomOffset;
					pos2d.x += offset.x;
					pos2d.z += offset.y;
				}
				fx.SetPosition2d(pos2d);
			}
			if (_delay > 0f)
			{
				fx.enabled = false;
				WaitForAction.SetupNew(_delay, fx.gameObject, delegate(GameObject go)
				{
					fx.enabled = true;
				});
			}
			if (_time > 0f)
			{
				// The destroy timer counts from now, so the delay is added: delay 0.5 and time 2
				// remove the model 2.5 seconds after creation, 2 seconds after it appears.
				WaitForDestroy.Setup(_delay + _time, fx.gameObject);
			}
			if (parent != null)
			{
				fx.container = parent;
				parent.Add(fx);
			}
			return fx;
		}
	}
}
