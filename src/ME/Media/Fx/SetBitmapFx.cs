/*
 * Restores a soldier's pixel pattern from its prototype's player through a one-off WaitForAction
 * timer on the soldier's object. Both soldier overloads pass the receiver to _Instantiate, and the
 * position-only overload has no soldier, so it does nothing.
 */
using ME.Entity;
using ME.Media.Helper;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// After delay, shows the owner's pixel pattern again on the receiver (the home); returns no
	/// runtime.
	/// </summary>
	public class SetBitmapFx : IEffectEntry
	{
		private float _delay;

		public SetBitmapFx(float delay)
		{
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
			return null;
		}

		private IEffectRuntime _Instantiate(PlanetSoldier who)
		{
			if (who == null)
			{
				return null;
			}
			var bitmap = who.GetComponent<PlanetSoldierBitmap>();
			var proto = who.prototype;
			if (bitmap == null || proto == null || proto.player == null)
			{
				return null;
			}
			// The player is read now, not when the timer fires. SetupNew adds a separate timer, so
			// several pending restores on one soldier don't replace each other.
			var player = proto.player;
			WaitForAction.SetupNew(_delay, who.gameObject, delegate(GameObject go)
			{
				bitmap.SetData(player);
			});
			return null;
		}
	}
}
