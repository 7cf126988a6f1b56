/*
 * Runs the character-creation stage, where a male and a female actor proxy stand on a rotating
 * pivot. Choosing a gender or class re-tints, rescales and re-animates both actors, swings the
 * pivot, spawns effects and sounds, and runs the throne animations. Start builds both proxies and
 * registers them and their avatar parts with GameLoad. A coroutine then waits for GameLoad to
 * finish before asking for the male selection. _class and _socket hold the current choice:
 * GetText, the tint filters and Send all read them, and listeners hear of each change through
 * SelectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ME.Entity;
using ME.Media.Actor;
using ME.Media.Fx;
using ME.Media.Helper;
using ME.UI;
using ME.Utils;

namespace ME.Scene {

	public class ActorStageController : MonoBehaviour {

		public GameObject pivot;
		public Transform camAt;
		public GameObject maleActor;
		public GameObject femaleActor;
		public AudioClip haloSound;
		public GameObject maleFxPrefab;
		public GameObject maleHandFxPrefab;
		public AudioClip maleSound;
		public TextAsset maleText;
		public Animation maleThroneAnimation;
		public GameObject femaleFxPrefab;
		public AudioClip femaleSound;
		public TextAsset femaleText;
		public Animation femaleThroneAnimation;

		/// <summary>
		/// scaleN is the size of an unselected actor and scaleS the size of the selected one;
		/// scaleS also scales the particles and trails of spawned effects.
		/// </summary>
		public float scaleN = 5f;
		public float scaleS = 7f;
		/// <summary>
		/// swapTime is how long the pivot rotation tween lasts; rotation is the Y angle it turns
		/// to, positive for male and negated for female.
		/// </summary>
		public float swapTime = 0.35f;
		public float rotation = 100f;
		public float fieldOfView = 60f;

		/// <summary>
		/// Lines of maleText and femaleText, split in Awake; each stays null when its asset is
		/// missing or empty.
		/// </summary>
		private string[] _maleList;
		private string[] _femaleList;
		private Camera _camera;
		private pelvavio.Sex _socket;
		private ActorProxy _male;
		private ActorProxy _female;
		private UIProxy _stageUI;
		/// <summary>
		/// Both actors in Start are built for this starting class.
		/// </summary>
		private pelvavio.Profession _class = pelvavio.Profession.enmProfession_Warrior;

		public event EventHandler SelectionChanged;

		private void Awake () {
			_camera = GameInstance.cam3d;
			_camera.fieldOfView = fieldOfView;
			_maleList = _FillTextList (maleText);
			_femaleList = _FillTextList (femaleText);
		}

		/// <summary>
		/// Looks the stage up by absolute scene path and returns null when no object sits there.
		/// </summary>
		public static ActorStageController GetInstance () {
			GameObject go = GameObject.Find ("/actor_creator/actor_stage");
			return go != null ? go.GetComponent<ActorStageController> () : null;
		}

		/// <summary>
		/// Picks a random line for the current sex; the int overload of Random.Range excludes its
		/// upper bound, so the index spans 0 to Length-1. Gives an empty string when there is no
		/// list.
		/// </summary>
		public string GetText () {
			string[] list = _socket == pelvavio.Sex.enmSex_Male ? _maleList : _femaleList;
			if (list == null || list.Length == 0) {
				return string.Empty;
			}
			return list[UnityEngine.Random.Range (0, list.Length)];
		}

		/// <summary>
		/// Splits on '\n' and drops every '\r', so LF and CRLF text split alike. Empty middle lines
		/// are kept, and a last line without a newline is kept only if non-empty. For example,
		/// "a\r\n\nb" gives ["a", "", "b"] and "a\n" gives ["a"]. The builder is borrowed from the
		/// Strings pool and handed back before returning.
		/// </summary>
		private string[] _FillTextList (TextAsset asset) {
			if (asset == null || string.IsNullOrEmpty (asset.text)) {
				return null;
			}
			string text = asset.text;
			StringBuilder sb = Strings.GetStringBuilder ();
			int n = text.Length;
			LinkedList<string> lines = new LinkedList<string> ();
			for (int i = 0; i < n; i++) {
				char ch = text[i];
				if (ch != '\n') {
					if (ch != '\r') {
						sb.Append (ch);
					}
				}
				else {
					lines.AddLast (sb.ToString ());
					sb.Length = 0;
				}
			}
			if (sb.Length > 0) {
				lines.AddLast (sb.ToString ());
			}
			Strings.DropStringBuilder (sb);
			string[] result = new string[lines.Count];
			lines.CopyTo (result, 0);
			return result;
		}

		/// <summary>
		/// Proxies are registered with GameLoad right after creation, so the loading progress
		/// covers them before the selection coroutine starts waiting on it.
		/// </summary>
		private void Start () {
			_male = CreateActorProxy (maleActor, _class, pelvavio.Sex.enmSex_Male, scaleN);
			_female = CreateActorProxy (femaleActor, _class, pelvavio.Sex.enmSex_Female, scaleN);
			WaitForAvatarMain (_male);
			WaitForAvatarMain (_female);
			StartCoroutine (_WaitForSelect ());
			_stageUI = UIManager.LoadProxy ("选职界面");
			GameAnalytics.SimpleEvent ("ACTORSTAGE_START");
		}

		/// <summary>
		/// Polls once per frame; the first gender selection happens only after GameLoad reports it
		/// is done.
		/// </summary>
		private IEnumerator _WaitForSelect () {
			while (!GameLoad.isDone) {
				yield return 1;
			}
			DoSelectGender (pelvavio.Sex.enmSex_Male);
		}

		/// <summary>
		/// A proxy that CreateActorProxy refused (null) is skipped; otherwise it and each of its
		/// avatar parts become GameLoad entries.
		/// </summary>
		private void WaitForAvatarMain (ActorProxy actor) {
			if (actor != null) {
				GameLoad.AddEntry (actor);
				actor.ForEachAvatarPartProxy (WaitForAvatarPart);
			}
		}

		private void WaitForAvatarPart (AvatarPartProxy obj) {
			GameLoad.AddEntry (obj);
		}

		private void OnDestroy () {
			if (_stageUI != null) {
				DestroyImmediate (_stageUI.gameObject);
			}
		}

		/// <summary>
		/// Logs an error and returns null when the class has no soldier data or the sex has no
		/// actor data at variant 0. Otherwise it builds the proxy at initScale, combines default
		/// parts, starts the idle animation, swaps shaders and adds a ShaderTint filter. The tint
		/// is white when this sex is the current one and gray otherwise. Switch later edits this
		/// filter, so it must exist on every proxy.
		/// </summary>
		private ActorProxy CreateActorProxy (GameObject go, pelvavio.Profession clazz, pelvavio.Sex socket, float initScale) {
			SoldierData soldier = GameData.LoadSoldierData (clazz);
			if (soldier == null) {
				Debug.LogErrorFormat ("unexpected class: {0}", clazz);
				return null;
			}
			ActorData actorData = soldier.GetActorData (0, socket);
			if (actorData == null) {
				Debug.LogErrorFormat ("can not load actor data: {0} {1}", clazz, soldier.actor);
				return null;
			}
			ActorProxy actor = ActorProxy.CreateActorProxy (go, actorData);
			actor.scale = initScale;
			ActorHelper.CombineDefault (actor);
			actor.CrossFade (AnimationHelper.ActorStageIdle (), null);
			ActorHelper.ReplaceShaders (actor);
			actor.AddFilter (new ShaderTint ("_Color", _socket == socket ? Color.white : Color.gray));
			actor.enabled = true;
			// If the asset is already instanced, LookAt is added at once; otherwise it is added
			// when AssetInstanced fires.
			if (actor.theTransform != null) {
				actor_AssetInstanced (actor, EventArgs.Empty);
			}
			else {
				actor.AssetInstanced += actor_AssetInstanced;
			}
			return actor;
		}

		/// <summary>
		/// Unsubscribes first so each actor gets only one LookAt, kept level by fixedY.
		/// </summary>
		private void actor_AssetInstanced (object sender, EventArgs e) {
			ActorProxy actor = sender as ActorProxy;
			if (actor != null) {
				actor.AssetInstanced -= actor_AssetInstanced;
				if (actor.theTransform != null) {
					actor.theTransform.gameObject.AddComponent<LookAt> ().fixedY = true;
				}
			}
		}

		/// <summary>
		/// Returns false and spawns nothing when the prefab is null or the parent is null, for
		/// example when a bone name is not found. Otherwise the instance is normalized under the
		/// parent, reset to unit scale and scheduled for destruction after time seconds. Its
		/// particle and trail renderers are also scaled by psScale.
		/// </summary>
		private bool CreateFx (GameObject prefab, Transform parent, float time, float psScale) {
			if (prefab == null) {
				return false;
			}
			if (parent == null) {
				Debug.LogWarning ("parent == null");
				return false;
			}
			GameObject fx = TransformEx.Normalize (Instantiate<GameObject> (prefab), parent);
			fx.transform.localScale = Vector3.one;
			WaitForDestroy.Setup (time, fx, fx);
			ParticleSystemScalerRT.Setup (fx, psScale);
			TrailRendererScalerRT.Setup (fx, psScale);
			return true;
		}

		/// <summary>
		/// The tint colour only reaches the renderer after ApplyFilter, so SetProperty alone is not
		/// enough. The selected actor gets scaleS, white and the attack animation; the other gets
		/// scaleN, gray and idle.
		/// </summary>
		private void Switch (ActorProxy actor, bool isSelected) {
			if (actor != null) {
				if (isSelected) {
					ActorScaler.Setup (actor, scaleS);
					actor.GetFilter<ShaderTint> ().SetProperty (Color.white);
					actor.ApplyFilter ();
					actor.CrossFade (AnimationHelper.ActorStageAttack (), null);
				}
				else {
					ActorScaler.Setup (actor, scaleN);
					actor.GetFilter<ShaderTint> ().SetProperty (Color.gray);
					actor.ApplyFilter ();
					actor.CrossFade (AnimationHelper.ActorStageIdle (), null);
				}
			}
		}

		/// <summary>
		/// The left half of the screen picks male and the right half female. For example, with a
		/// width of 1280, x 600 gives male and x 640 gives female.
		/// </summary>
		public void OnClick () {
			Vector3 mouse = Input.mousePosition;
			DoSelectGender (mouse.x < Screen.width * 0.5f ? pelvavio.Sex.enmSex_Male : pelvavio.Sex.enmSex_Female);
		}

		public void Send (string name) {
			Send (name, null);
		}

		/// <summary>
		/// Does nothing while a create-character reply is still pending, so repeated presses send
		/// one request. The message carries the account, the current _class and _socket, and the
		/// given name. The callback is invoked only on the offline refusal.
		/// </summary>
		public void Send (string name, Action<int, string> callback) {
			if (GameConnection.IsOffline ()) {
				Debug.LogError ("offline mode is not supported.");
				// The refusal reaches the caller, which unlocks its input and shows the message.
				if (callback != null) callback (-1, "offline mode is not supported.");
				return;
			}
			if (GameConnection.IsPending<pelvavio.account.MessageCreateCharNoti> ()) {
				return;
			}
			GameAnalytics.SimpleEvent ("ACTORSTAGE_CREATE_CHAR");
			pelvavio.account.MessageCreateChar message = new pelvavio.account.MessageCreateChar () {
				account = GameConnection.account,
				profession = _class,
				sextype = _socket,
				name = name
			};
			int sessionId = GameConnection.Send (message);
			// On the reply the new character is selected at once.
			GameConnection.RegisterWithSessionID<pelvavio.account.MessageCreateCharNoti> (sessionId, (object msg) => {
				pelvavio.account.MessageCreateCharNoti noti = msg as pelvavio.account.MessageCreateCharNoti;
				GameConnection.Select (noti.charid, true);
			}, true);
		}

		/// <summary>
		/// A call with the current class is ignored; the gender stays as it is.
		/// </summary>
		public void DoSelectClass (pelvavio.Profession clazz) {
			if (_class != clazz) {
				OnSelectionChanging (clazz, _socket);
			}
		}

		/// <summary>
		/// A call with the current gender is ignored; the class stays as it is.
		/// </summary>
		public void DoSelectGender (pelvavio.Sex sock) {
			if (_socket != sock) {
				OnSelectionChanging (_class, sock);
			}
		}

		/// <summary>
		/// Commits both values before anything else, since Switch targets and ThroneEnterIdle read
		/// _socket. Throne Animation components are found lazily among the actor objects' children
		/// on first use.
		/// </summary>
		private void OnSelectionChanging (pelvavio.Profession clazz, pelvavio.Sex sock) {
			if (_class == clazz && _socket == sock) {
				return;
			}
			_class = clazz;
			_socket = sock;
			if (maleThroneAnimation == null) {
				maleThroneAnimation = maleActor.GetComponentInChildren<Animation> ();
			}
			if (femaleThroneAnimation == null) {
				femaleThroneAnimation = femaleActor.GetComponentInChildren<Animation> ();
			}
			if (_socket == pelvavio.Sex.enmSex_Male) {
				Switch (_male, true);
				Switch (_female, false);
				TweenRotation.Begin (pivot, swapTime, Quaternion.Euler (0f, rotation, 0f));
				// The male gets effects at his root and at both hand bones.
				CreateFx (maleFxPrefab, maleActor.transform, 5f, scaleS);
				CreateFx (maleHandFxPrefab, TransformEx.Find (maleActor.transform, "Bip01 L Hand"), 5f, scaleS);
				CreateFx (maleHandFxPrefab, TransformEx.Find (maleActor.transform, "Bip01 R Hand"), 5f, scaleS);
				NGUITools.PlaySound (maleSound);
				maleThroneAnimation["work"].speed = 1f;
				maleThroneAnimation.Play ("work", PlayMode.StopAll);
				// The other throne plays "work" backwards.
				femaleThroneAnimation["work"].speed = -1f;
				// A reversed clip at time 0 would end at once, so it is moved to the clip's end to
				// play fully backwards. If it is partway through, it reverses from there.
				if (femaleThroneAnimation["work"].time == 0f) {
					femaleThroneAnimation["work"].time = femaleThroneAnimation["work"].length;
				}
				femaleThroneAnimation.Play ("work", PlayMode.StopAll);
				// Cancelling first keeps only one pending idle switch, timed to the length of the
				// work clip just started.
				CancelInvoke ("ThroneEnterIdle");
				Invoke ("ThroneEnterIdle", maleThroneAnimation["work"].length);
			}
			else if (_socket == pelvavio.Sex.enmSex_Female) {
				Switch (_male, false);
				Switch (_female, true);
				TweenRotation.Begin (pivot, swapTime, Quaternion.Euler (0f, -rotation, 0f));
				CreateFx (femaleFxPrefab, TransformEx.Find (femaleActor.transform, "Bip01 Head"), 5f, scaleS);
				NGUITools.PlaySound (femaleSound);
				maleThroneAnimation["work"].speed = -1f;
				if (maleThroneAnimation["work"].time == 0f) {
					maleThroneAnimation["work"].time = maleThroneAnimation["work"].length;
				}
				maleThroneAnimation.Play ("work", PlayMode.StopAll);
				femaleThroneAnimation["work"].speed = 1f;
				femaleThroneAnimation.Play ("work", PlayMode.StopAll);
				CancelInvoke ("ThroneEnterIdle");
				Invoke ("ThroneEnterIdle", femaleThroneAnimation["work"].length);
			}
			// The halo sound and the SelectionChanged event follow either branch.
			NGUITools.PlaySound (haloSound);
			if (SelectionChanged != null) {
				SelectionChanged (this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Only the current sex's throne goes to idle; the other is left where its reversed work
		/// clip ended.
		/// </summary>
		private void ThroneEnterIdle () {
			if (_socket == pelvavio.Sex.enmSex_Male) {
				maleThroneAnimation.Play ("idle", PlayMode.StopAll);
			}
			else if (_socket == pelvavio.Sex.enmSex_Female) {
				femaleThroneAnimation.Play ("idle", PlayMode.StopAll);
			}
		}

	}

}
