/*
 * Drives a lockable scene object on a planet. It loads the object's config by soldier id and takes
 * locked or unlocked from a saved flag keyed by the config's condition, then plays the matching
 * animation and effect. Setup must run first, because Interact, RefreshState and the instanced
 * handler all use the soldier and config it stores. Interacting with an unlocked object opens a
 * stele UI filled from the soldier; a locked one shows a tip. RefreshState plays the unlock
 * transition once the saved flag turns true.
 */
using System;
using System.Collections;
using UnityEngine;
using ME.Data;
using ME.Entity;
using ME.Localization;
using ME.Media.Actor;
using ME.UI;

namespace ME.Scene {
	using Messages = ME.UI.Messages;

	public class PlanetSceneObject : MonoBehaviour {

		public enum SceneObjectState {
			Lock = 0,
			Unlock = 1,
		}

		private const string inactive_animation = "inactive";
		private const string change_animation = "born";
		private const string actived_animation = "activated";

		public SceneObjectState CurState;

		private PlanetSoldier _planetSoldier;
		private SceneObjectData _configData;

		public void Setup (PlanetSoldier soldier) {
			_planetSoldier = soldier;
			_configData = GameData.LoadSceneObjectData (_planetSoldier.id);
			// With no config, or a condition of 0, the object counts as unlocked.
			bool unlocked = true;
			if (_configData != null) {
				int condition = _configData.condition;
				if (condition != 0) {
					unlocked = LocalSaveDataUtils.GetUnlockedSceneObjectSave (condition);
				}
			}
			CurState = unlocked ? SceneObjectState.Unlock : SceneObjectState.Lock;
			string anim = CurState == SceneObjectState.Lock ? inactive_animation : actived_animation;
			_planetSoldier.PlayAnim (anim);
			// The state effect is played from the AssetInstanced handler, once the actor's asset
			// exists.
			_planetSoldier.GetComponent<ActorProxy> ().AssetInstanced += _OnPlantSoldierInstanced;
		}

		public void Interact () {
			int soldierId = _planetSoldier.id;
			// Unlike Setup, a missing config makes Interact do nothing at all.
			if (_configData != null) {
				int condition = _configData.condition;
				bool unlocked = true;
				if (condition != 0) {
					unlocked = LocalSaveDataUtils.GetUnlockedSceneObjectSave (condition);
				}
				if (unlocked) {
					UIProxy proxy = UIManager.LoadProxy ("石板界面");
					if (proxy == null) {
						return;
					}
					// The UI is filled now if it is already instanced; otherwise it is filled when
					// its asset arrives.
					if (proxy.isInstanced) {
						SetSteleUIInfo (proxy, EventArgs.Empty);
					}
					else {
						proxy.AssetInstanced += SetSteleUIInfo;
					}
				}
				else {
					Messages.Show (StringProvider.LoadString ("scene_object", "tips", soldierId.ToString ()));
				}
			}
		}

		/// <summary>
		/// Only a locked object with a nonzero condition is rechecked. On unlock it plays the
		/// change animation and effect, then after changeAnimeTime seconds plays the activated
		/// effect and animation.
		/// </summary>
		public void RefreshState () {
			if (CurState == SceneObjectState.Lock && _configData != null && _configData.condition != 0) {
				bool unlocked = LocalSaveDataUtils.GetUnlockedSceneObjectSave (_configData.condition);
				if (unlocked) {
					_planetSoldier.PlayAnim (change_animation);
					int changeEffect = _configData.changeEffect;
					_planetSoldier.PlaySceneObjectEffect (changeEffect);
					int activedEffect = _configData.activedEffect;
					float waitTime = _configData.changeAnimeTime;
					StartCoroutine (WaitSecondsChangeToEndState (waitTime, activedEffect));
				}
				CurState = unlocked ? SceneObjectState.Unlock : SceneObjectState.Lock;
			}
		}

		private IEnumerator WaitSecondsChangeToEndState (float waitTime, int effectID) {
			yield return new WaitForSeconds (waitTime);
			_planetSoldier.PlaySceneObjectEffect (effectID);
			_planetSoldier.PlayAnim (actived_animation);
		}

		private void SetSteleUIInfo (object sender, EventArgs args) {
			UIProxy proxy = sender as UIProxy;
			if (proxy == null) {
				return;
			}
			if (_planetSoldier == null) {
				return;
			}
			SteleUI stele = proxy.GetComponentInChildren<SteleUI> ();
			if (stele != null) {
				stele.InitUI (_planetSoldier);
			}
		}

		/// <summary>
		/// Unsubscribes first so it runs once, then plays the locked or activated effect for the
		/// current state.
		/// </summary>
		private void _OnPlantSoldierInstanced (object sender, EventArgs args) {
			_planetSoldier.GetComponent<ActorProxy> ().AssetInstanced -= _OnPlantSoldierInstanced;
			if (_configData == null) {
				return;
			}
			int effect = CurState == SceneObjectState.Lock ? _configData.unactiveEffect : _configData.activedEffect;
			_planetSoldier.PlaySceneObjectEffect (effect);
		}

	}

}
