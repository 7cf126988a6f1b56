using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Blends the screen toward black for a while; returns no runtime.
	/// </summary>
	public class ScreenBlendFx : IEffectEntry
	{
		private float _time;
		private float _power;
		private float _delay;

		public ScreenBlendFx(float time, float power, float delay)
		{
			_time = time;
			_power = power;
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
				// The camera's black pass is its screen blend amount.
				camera.DoBlack(_time, _power, _delay);
			}
			return null;
		}
	}
}
