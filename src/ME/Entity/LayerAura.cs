/*
 * Applies an aura's buff to soldiers in one scene layer. CreateLayerAura loads the aura and buff
 * data and enables the unit, which subscribes to the layer's enter and leave events. Entering
 * soldiers that are alive and pass the aura's filters are listed. Every entry event and every
 * interval tick reapplies the buff to all listed soldiers, and the script hooks are called
 * alongside.
 */
namespace ME.Entity
{
	using System.Collections.Generic;
	using UnityEngine;
	using ME.Scene;
	using ME.Utils;

	public class LayerAura : Aura
	{
		private BuffData _buffData;
		private PlanetScene _scene;
		private int _layerId;

		private float _interval;
		private float _interval_chk;

		private List<PlanetSoldier> _soldier_list;

		public LayerAura() : base()
		{
		}

		/// <summary>
		/// Returns null when either the aura or its buff is missing; a missing buff is also logged.
		/// </summary>
		public static LayerAura CreateLayerAura(PlanetScene scene, int layerId, int auraId)
		{
			AuraData data = GameData.LoadAuraData(auraId);
			if (data != null)
			{
				BuffData buffData = GameData.LoadBuffData(data.buff);
				if (buffData != null)
				{
					LayerAura unit = scene.CreateLogicUnit<LayerAura>();
					unit._data = data;
					unit._buffData = buffData;
					unit._scene = scene;
					unit._layerId = layerId;
					unit._OnCreated();
					// The recheck interval is floored at 0.3 seconds.
					unit._interval_chk = Mathf.Max(data.interval, 0.3f);
					unit.isEnabled = true;	// OnEnable invoke.
					return unit;
				}
				else
				{
					Debug.LogErrorFormat( "no buff {0} for aura {1}", data.buff, auraId );
				}
			}
			return null;
		}

		private void _OnCreated()
		{
			_LoadScript(_data.script);
			_soldier_list = new List<PlanetSoldier>();
		}
		

		protected override void OnEnabled()
		{
			base.OnEnabled();
			// The two layer events are looked up with true for entering and false for leaving;
			// OnDisabled removes the same pair.
			_scene.RegisterEvt(_scene.GetLayerEvent(_layerId, true), _OnEnterLayer, false);
			_scene.RegisterEvt(_scene.GetLayerEvent(_layerId, false), _OnLeaveLayer, false);

			InvokeScript("OnEnabled");
		}

		protected override void OnDisabled()
		{
			InvokeScript("OnDisabled");
			
			_scene.UnregisterEvt(_scene.GetLayerEvent(_layerId, true), _OnEnterLayer);
			_scene.UnregisterEvt(_scene.GetLayerEvent(_layerId, false), _OnLeaveLayer);
			base.OnDisabled();
		}
		
		private void _OnEnterLayer(object sender, object args)
		{
			var target = args as PlanetSoldier;
			// A null argument, as passed by OnUpdate, skips adding and only reapplies. The list
			// has no duplicate check, so repeated entries add the same soldier again.
			if (target != null && target.isAlive && _data.apply.ValidateFilters(target, 0, -1) )
			{
				_soldier_list.Add(target);
			}

			// Each new entry reapplies the buff and fires OnEnterAura for every listed soldier,
			// not only the newcomer.
			for (int i = 0, c = _soldier_list.Count; i < c; i++)
			{
				if (_soldier_list[i] != null)
				{
					_soldier_list[i].CreateBuff(_buffData.id, null);
					InvokeScript("OnEnterAura", _soldier_list[i]);
				}
			}
		}

		private void _OnLeaveLayer(object sender, object args)
		{
			var target = args as PlanetSoldier;
			if (target != null)
			{
				// Removes only one occurrence, and the script is notified even when the soldier
				// was never listed.
				_soldier_list.Remove(target);
				InvokeScript("OnLeaveAura", target);
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			// The timer resets to zero rather than carrying the overflow, so ticks drift later by
			// up to one frame each time.
			if ((_interval += deltaTime) > _interval_chk)
			{
				_interval = 0f;
				// invoke again for next frame.
				_OnEnterLayer(null, null);
			}
		}

		public override string ToString()
		{
			return string.Format("<LAura#{0}/{1}>", _data.id, _data.name);
		}
	}
}
