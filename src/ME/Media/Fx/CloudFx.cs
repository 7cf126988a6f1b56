/*
 * Effect entry that plays a colored cloud effect on the receiving soldier with the stored time and
 * delay. It never builds a runtime and returns null.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class CloudFx : IEffectEntry
	{
		private Color                    _color;
		private float                    _time;
		private float                    _delay;

		public CloudFx(Color color, float time, float delay)
		{
			_color = color;
			_time = time;
			_delay = delay;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			if (who_r != null)
			{
				who_r.PlayCloudFx(_color, _time, _delay);
			}
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			if (who_r != null)
			{
				who_r.PlayCloudFx(_color, _time, _delay);
			}
			return null;
		}

		/// <summary>
		/// With only positions there is no soldier to play on, so this overload does nothing.
		/// </summary>
		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return null;
		}
	}
}
