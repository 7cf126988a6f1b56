using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Turns the screen gray for a while; returns no runtime.
	/// </summary>
	public class GrayFx : IEffectEntry
	{
		private float _time;
		private float _power;
		private float _delay;

		public GrayFx(float time, float power, float delay)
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
			if (camera != null && _time > 0f)
			{
				float power = _power;
				// Each gray adds its share after the delay and takes it back time seconds later,
				// so overlapping grays stack.
				ME.Media.Helper.WaitForAction.SetupNew(_delay, camera.gameObject, delegate(GameObject go)
				{
					camera.grayscaleAmount += power;
				});
				ME.Media.Helper.WaitForAction.SetupNew(_delay + _time, camera.gameObject, delegate(GameObject go)
				{
					camera.grayscaleAmount -= power;
				});
			}
			return null;
		}
	}
}
