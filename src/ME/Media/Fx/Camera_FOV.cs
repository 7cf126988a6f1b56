/*
 * Effect entry that asks the game camera for a field-of-view change with the stored power, time
 * and delay, ignoring parent and targets. Note that the constructor takes power before time.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class Camera_FOV : IEffectEntry
	{
		private float _power;
		private float _time;
		private float _delay;

		public Camera_FOV(float power, float time, float delay)
		{
			_power = power;
			_time = time;
			_delay = delay;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			return _Instantiate();
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			return _Instantiate();
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return _Instantiate();
		}

		private IEffectRuntime _Instantiate()
		{
			// Without a camera nothing happens; null is returned either way.
			var camera = GameStory.GetCamera();
			if (camera != null)
			{
				camera.DoFieldOfView(_power, _time, _delay);
			}
			return null;
		}
	}
}
