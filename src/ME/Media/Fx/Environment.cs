/*
 * Effect entry that sends an environment color change, with the stored time and delay, to the
 * active scene's atmosphere whichever overload is called. Targets are ignored and null is
 * returned, so nothing is added to the parent container.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class Environment : IEffectEntry
	{
		private Color                    _color;
		private float                    _time;
		private float                    _delay;

		public Environment(Color color, float time, float delay)
		{
			_color = color;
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

		/// <summary>
		/// A missing scene or atmosphere makes this a no-op.
		/// </summary>
		private IEffectRuntime _Instantiate()
		{
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				var atmosphere = scene.atmosphere;
				if (atmosphere != null)
				{
					atmosphere.DoEnvironment(_color, _time, _delay);
				}
			}
			return null;
		}
	}
}
