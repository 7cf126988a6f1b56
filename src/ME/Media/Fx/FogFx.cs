/*
 * Effect entry that hands a fog change to the active scene's atmosphere: color, density, start and
 * end distances, blend time and delay, all fixed at construction. It ignores the parent and
 * targets and returns null, so it adds nothing to any container.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class FogFx : IEffectEntry
	{
		private Color                    _color;
		private float                    _density;
		private float                    _start;
		private float                    _end;
		private float                    _time;
		private float                    _delay;

		public FogFx(Color color, float density, float start, float end, float time, float delay)
		{
			_color = color;
			_density = density;
			_start = start;
			_end = end;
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
		/// The six values are passed in constructor order; with no active scene or atmosphere
		/// nothing happens.
		/// </summary>
		private IEffectRuntime _Instantiate()
		{
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				var atmosphere = scene.atmosphere;
				if (atmosphere != null)
				{
					atmosphere.DoFog(_color, _density, _start, _end, _time, _delay);
				}
			}
			return null;
		}
	}
}
