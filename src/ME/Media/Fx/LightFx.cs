/*
 * Effect entry that ignores sender and receiver and hands colour, direction, time and delay to the
 * active scene's atmosphere through DoLight. It returns no runtime, so any timing is left to the
 * atmosphere.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Changes the scene light's colour and direction for a while; returns no runtime.
	/// </summary>
	public class LightFx : IEffectEntry
	{
		private Color _color;
		private Vector3 _vector;
		private float _time;
		private float _delay;

		public LightFx(Color color, Vector3 vector, float time, float delay)
		{
			_color = color;
			_vector = vector;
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
			// With no active scene, or a scene without an atmosphere, the call is skipped without
			// any error.
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				var atmosphere = scene.atmosphere;
				if (atmosphere != null)
				{
					atmosphere.DoLight(_color, _vector, _time, _delay);
				}
			}
			return null;
		}
	}
}
