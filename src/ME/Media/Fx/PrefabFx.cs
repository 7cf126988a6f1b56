/*
 * Creates effect prefabs for an effect container. With a receiver, _Instantiate builds a
 * PrefabProxy on the receiver's bone or transform, or, with no_sync, loose in the scene at the
 * receiver's pose. With only positions, a PlanetStaticFx stands at the target 2D position. Both
 * paths take the container's size factor; _Schedule then handles the delay and lifetime, and the
 * result is added to the container.
 */
using ME.Entity;
using ME.Media.Helper;
using ME.Scene;
using ME.Utils;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// An effect prefab hung on the receiver's bone (or the receiver itself). With no_sync it is
	/// left in the scene where the receiver stood instead. Shown after delay, removed time seconds
	/// later; with time 0 it lasts as long as its container. Without a receiver it stands on the
	/// ground at the target position.
	/// </summary>
	public class PrefabFx : IEffectEntry
	{
		private string _path;
		private float _time;
		private float _delay;
		private float _scale;
		private float _randomOffset;
		private string _bone;
		private bool _noSync;
		private bool _randomRotation;

		public PrefabFx(string path, float time, float delay, float scale, float randomOffset, string bone, bool noSync, bool randomRotation)
		{
			_path = path;
			_time = time;
			_delay = delay;
			_scale = scale;
			_randomOffset = randomOffset;
			_bone = bone;
			_noSync = noSync;
			_randomRotation = randomRotation;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			// With no receiver this overload makes no effect, unlike the position-only overload.
			return who_r != null ? _Instantiate(parent, who_r) : null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			return who_r != null ? _Instantiate(parent, who_r) : null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			var scene = GameStory.GetActiveScene();
			if (scene == null)
			{
				return null;
			}
			var fx = PlanetStaticFx.CreateStaticFx(scene, _path);
			if (fx == null)
			{
				return null;
			}
			fx.scale = _scale;
			// Without a container the size factor is 1.
			fx.sizeScale = parent != null ? parent.sizeScale : 1f;
			if (_randomRotation)
			{
				fx.localRotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
			}
			fx.SetPosition2d(pos2d_r);
			_Schedule(fx, fx.gameObject);
			if (parent != null)
			{
				fx.container = parent;
				parent.Add(fx);
			}
			return fx;
		}

		private IEffectRuntime _Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who)
		{
			GameObject go;
			if (_noSync)
			{
				var scene = who.scene;
				if (scene == null)
				{
					return null;
				}
				go = GameObjectEx.Create("fx", scene.sfxRoot);
				// The pose is copied once; the object is not parented to the soldier, so it does
				// not follow the soldier.
				go.transform.position = who.transform.position;
				go.transform.rotation = who.transform.rotation;
			}
			else
			{
				// If the bone name does not resolve to a transform, the effect hangs on the
				// soldier's own transform.
				Transform bone = string.IsNullOrEmpty(_bone) ? null : who.GetBindPointTransform(_bone);
				go = GameObjectEx.Create("fx", bone != null ? bone : who.transform);
			}

			var proxy = go.AddComponent<PrefabProxy>();
			proxy.scale = _scale;
			proxy.sizeScale = parent != null ? parent.sizeScale : 1f;
			proxy.timeScale = parent != null ? parent.timeScale : 1f;
			if (_randomOffset > 0f)
			{
				// A random point in a disc of radius randomOffset, laid flat on the x and z axes;
				// an offset of 2 keeps both within 2 units of the parent.
				Vector2 offset = Random.insideUnitCircle * _randomOffset;
				proxy.localPosition = new Vector3(offset.x, 0f, offset.y);
			}
			if (_randomRotation)
			{
				proxy.localRotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
			}
			proxy.LoadFrom<GameObject>(_path);
			if (!_noSync)
			{
				// Visibility is tied to the actor only when the effect hangs on it.
				SynchronizedVisibility.Setup(proxy, who.actorProxy);
			}
			_Schedule(proxy, go);
			if (parent != null)
			{
				proxy.container = parent;
				parent.Add(proxy);
			}
			return proxy;
		}

		private void _Schedule(Behaviour fx, GameObject go)
		{
			if (_delay > 0f)
			{
				// The effect stays disabled until the delay has passed.
				fx.enabled = false;
				WaitForAction.SetupNew(_delay, go, delegate(GameObject self)
				{
					fx.enabled = true;
				});
			}
			if (_time > 0f)
			{
				// For example, delay 0.5 and time 2 destroy the object 2.5 seconds after creation;
				// with time 0 only the container or an explicit Destroy ends it.
				WaitForDestroy.Setup(_delay + _time, go);
			}
		}
	}
}
