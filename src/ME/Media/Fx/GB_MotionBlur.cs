/*
 * Effect entry that triggers a camera motion blur of the stored power and time through the static
 * PlanetCamera.Blur. It needs no scene, camera instance, parent or targets, and returns null.
 */
using UnityEngine;

namespace ME.Media.Fx
{
	public class GB_MotionBlur : IEffectEntry
	{
		private float                    _power;
		private float                    _time;

		public GB_MotionBlur(float power, float time)
		{
			_power = power;
			_time = time;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Entity.PlanetSoldier who_s, Entity.PlanetSoldier who_r)
		{
			return _Instantiate();
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Entity.PlanetSoldier who_r)
		{
			return _Instantiate();
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return _Instantiate();
		}

		private IEffectRuntime _Instantiate()
		{
			global::ME.Scene.PlanetCamera.Blur(_power, _time);
			return null;
		}
	}
}
