/*
 * Camera-focus effect entries. Focus centers the active scene at once on the receiver soldier or
 * the given receiver point. FocusHomeFx finds the scene's Home soldier and focuses on it,
 * optionally after a delay, and sets the planet camera to a speed that covers the focus distance
 * in the stored time. Neither creates a runtime.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.Media.Fx
{
	public class Focus : IEffectEntry
	{
		private float _delay;

		public Focus(float delay)
		{
			_delay = delay;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			// The sender is unused, so this overload forwards with a zero sender position.
			return Instantiate(parent, Vector3.zero, who_r);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				if (_delay > 0)
				{
					Debug.LogWarningFormat("delay on Focus not implemented {0}", _delay);
				}

				scene.Focus(who_r.position2d, false);
			}
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			var scene = GameStory.GetActiveScene();
			if (scene != null)
			{
				if (_delay > 0)
				{
					Debug.LogWarningFormat("delay on Focus not implemented {0}", _delay);
				}

				scene.Focus(pos2d_r, false);
			}
			return null;
		}
	}
	
	public class FocusHomeFx : IEffectEntry
	{
		private float _delay;
		private float _time;

		public FocusHomeFx(float time, float delay)
		{
			_delay = delay;
			// Clamped to at least 0.1 seconds, so the speed division below never divides by zero
			// or a tiny time.
			_time = Mathf.Max(0.1f, time);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			_DoAction();
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			_DoAction();
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			_DoAction();
			return null;
		}

		private void _DoAction()
		{
			var scene = GameStory.GetScene();
			if (scene == null) return;
			var home = scene.FindSoldierByKind(ESoldierKind.Home);
			if (home == null) return;
			if (_delay > 0)
			{
				// The coroutine runs on the home soldier and waits scaled game time. Scene and
				// home are captured, so the focus distance is measured when the delay ends, from
				// home's position at that moment.
				home.StartCoroutine(_DelayedAction(_delay, () =>
				{
					var delta = scene.Focus(home.position2d, false);
					var speed = delta.magnitude / _time;
					scene.planetCamera.translateSpeed = speed;
					scene.planetCamera.mode = ECameraMode.Speed;
				}));
			}
			else
			{
				var delta = scene.Focus(home.position2d, false);
				// Speed is distance over time: a focus shift of magnitude 5 with _time 0.5 gives
				// 10 units per second.
				var speed = delta.magnitude / _time;
				scene.planetCamera.translateSpeed = speed;
				scene.planetCamera.mode = ECameraMode.Speed;
			}
		}

		private static System.Collections.IEnumerator _DelayedAction(float delay, System.Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}
	}
}
