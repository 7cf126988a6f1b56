/*
 * Effect entry that darkens the active scene's atmosphere with the stored time, power and delay,
 * whichever overload is used. It builds no runtime, always returns null and adds nothing to the
 * parent container.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class BlackFx : IEffectEntry
	{
		private float                    _time;
		private float _power;
		private float _delay;

		public BlackFx(float time, float power, float delay)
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

		/// <summary>
		/// Does nothing when there is no active scene or the scene has no atmosphere.
		/// </summary>
		private IEffectRuntime _Instantiate()
		{
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				var atmosphere = scene.atmosphere;
				if (atmosphere != null)
				{
					atmosphere.DoBlack(_time, _power, _delay);
				}
			}
			return null;
		}
	}
}
