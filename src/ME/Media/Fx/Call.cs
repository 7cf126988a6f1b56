/*
 * Effect entry that runs another effect definition, looked up by id on every call, inside the
 * caller's own container through EffectRoot.Instantiate, which attaches its runtime to that
 * parent. No EffectHandle is made and no limit trimming happens, and a missing definition yields
 * null.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class Call : IEffectEntry
	{
		private int                _id;

		public Call(int id)
		{
			_id = id;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			var effect = GameData.LoadEffect(_id);
			return effect != null
				? effect.Instantiate(parent, who_s, who_r)
				: null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			var effect = GameData.LoadEffect(_id);
			return effect != null
				? effect.Instantiate(parent, pos2d_s, who_r)
				: null;
		}
		
		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			var effect = GameData.LoadEffect(_id);
			return effect != null
				? effect.Instantiate(parent, pos2d_s, pos2d_r)
				: null;
		}
	}
}
