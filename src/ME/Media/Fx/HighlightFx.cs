/*
 * Effect entry that schedules two delayed actions on the receiving soldier's object: the outline
 * goes on after delay and off after delay plus time. Both are set up at once and no runtime is
 * returned, so the container never tracks them.
 */
using ME.Entity;
using ME.Media.Helper;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Outlines the receiver after delay for time seconds; returns no runtime.
	/// </summary>
	public class HighlightFx : IEffectEntry
	{
		private float _time;
		private float _delay;

		public HighlightFx(float time, float delay)
		{
			_time = time;
			_delay = delay;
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
			// There is no soldier to outline.
			return null;
		}

		private IEffectRuntime _Instantiate(PlanetSoldier who)
		{
			// A zero or negative time schedules nothing, so no outline is switched on without a
			// matching off.
			if (who == null || _time <= 0f)
			{
				return null;
			}
			WaitForAction.SetupNew(_delay, who.gameObject, delegate(GameObject go)
			{
				who.SetOutline(true);
			});
			WaitForAction.SetupNew(_delay + _time, who.gameObject, delegate(GameObject go)
			{
				who.SetOutline(false);
			});
			return null;
		}
	}
}
