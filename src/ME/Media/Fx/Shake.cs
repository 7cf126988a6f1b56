/*
 * Forwards fixed shake settings to the story camera. All three Instantiate overloads ignore their
 * arguments and call _Instantiate, which does nothing when there is no camera.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Shakes the camera; returns no runtime.
	/// </summary>
	public class Shake : IEffectEntry
	{
		private float _power;
		private float _time;
		private bool _fade;
		private float _delay;

		public Shake(float power, float time, bool fade, float delay)
		{
			_power = power;
			_time = time;
			_fade = fade;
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
			var camera = GameStory.GetCamera();
			if (camera != null)
			{
				// The camera takes time before power, the reverse of this class's constructor
				// order.
				camera.DoShake(_time, _power, _fade, _delay);
			}
			return null;
		}
	}
}
