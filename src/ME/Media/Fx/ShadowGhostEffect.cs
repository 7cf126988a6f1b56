using ME.Entity;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Switches the receiver's ghost trail on or off; returns no runtime.
	/// </summary>
	public class ShadowGhostEffect : IEffectEntry
	{
		private bool _on;

		public ShadowGhostEffect(bool on)
		{
			_on = on;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			return _Instantiate(who_r);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			return _Instantiate(who_r);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return null;
		}

		private IEffectRuntime _Instantiate(PlanetSoldier who)
		{
			if (who == null)
			{
				return null;
			}
			var emitter = who.GetComponent<ShadowGhostEmitter>();
			if (emitter == null)
			{
				// Turning off a trail that was never on needs no emitter.
				if (!_on)
				{
					return null;
				}
				emitter = who.gameObject.AddComponent<ShadowGhostEmitter>();
			}
			emitter.SetEnabled(_on);
			return null;
		}
	}
}
