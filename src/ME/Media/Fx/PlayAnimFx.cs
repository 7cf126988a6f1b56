/*
 * Effect entry that plays the named clip on the receiving soldier at once and returns no runtime.
 */
using ME.Entity;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Plays an animation clip on the receiver; returns no runtime.
	/// </summary>
	public class PlayAnimFx : IEffectEntry
	{
		private string _clip;

		public PlayAnimFx(string clip)
		{
			_clip = clip;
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
			// With only positions there is no soldier to animate.
			return null;
		}

		private IEffectRuntime _Instantiate(PlanetSoldier who)
		{
			// With no receiver or an empty clip name, nothing is played.
			if (who != null && !string.IsNullOrEmpty(_clip))
			{
				who.PlayAnim(_clip);
			}
			return null;
		}
	}
}
