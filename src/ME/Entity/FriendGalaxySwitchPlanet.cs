/*
 * Shows one planet marker in the friend galaxy. SetFriendPepresent uses the star data and the
 * friend's star info to choose a locked placeholder or the real planet model. It loads the chosen
 * asset through GameObjectProxy under a new child and sets the name text and its colour. A loaded
 * planet model gets a looping z-axis Rotate. A loaded placeholder has its "Lock" child
 * re-oriented. OnEnable resets the name text and hides the open and speed effects.
 */
using ME.Assets.Proxy;
using ME.Media.Helper;
using ME.Scene;
using ME.UI;
using ME.Utils;
using System;
using pelvavio.game;
using UnityEngine;

namespace ME.Entity
{
    public class FriendGalaxySwitchPlanet : SwitchPlanet
    {
        /// <summary>
        /// Main planets get an empty name on enable, and SetFriendPepresent leaves them unchanged.
        /// </summary>
        public bool isMain;
        public TextMesh nameTextMesh;
        public GameObject openEffectGo;
        public GameObject speedEffectGo;
        public GameObject speedUpEffectGo;
        public GameObject lockGo;
        /// <summary>
        /// Star id stored by SetFriendPepresent only when the data exists and is not the main
        /// planet.
        /// </summary>
        public int curDataID;
        [HideInInspector]
        public string lockPrefabPath = "terrain/star/star7";
        [HideInInspector]
        public string bubblePrefabPath = "gui/pop/bubbleBtn_1";
        [HideInInspector]
        public string bubbleSpeedPrefabPath = "gui/pop/switchbubble";

        /// <summary>
        /// Child that holds the current model or lock. It is destroyed and recreated on each
        /// refresh, so at most one is kept.
        /// </summary>
        private GameObject _planetGo;
        private GameObjectProxy _planetProxy;
        private Transform _lockTransform;
        private GameObject _speedUpEffectGo;
        private GameObject _lockGameObj;
        private GameObject _bubble;

        /// <summary>
        /// Makes a hidden clone of speedUpEffectGo at this planet's origin, scaled to 0.004.
        /// </summary>
        private void Awake()
        {
            if (speedUpEffectGo != null)
            {
                _speedUpEffectGo = Instantiate(speedUpEffectGo) as GameObject;
                _speedUpEffectGo.transform.SetParent(transform);
                _speedUpEffectGo.transform.localPosition = Vector3.zero;
                _speedUpEffectGo.transform.localScale = Vector3.one * 0.004f;
                _speedUpEffectGo.SetActive(false);
            }
        }

        private void Start()
        {
            if(isMain)
            {
            }
        }

        private void OnDestroy()
        {
            
        }

        /// <summary>
        /// Non-main planets take their name from _playerStar's data, or from null data when there
        /// is none.
        /// </summary>
        void OnEnable()
        {
            if (isMain)
            {
                nameTextMesh.text = string.Empty;
            }
            else if (_playerStar != null)
            {
                nameTextMesh.text = Strings.GetStarVars(_playerStar.data, "text");
            }
            else
            {
                nameTextMesh.text = Strings.GetStarVars(null, "text");
            }

            if (openEffectGo != null)
            {
                openEffectGo.SetActive(false);
            }
            if (speedEffectGo != null)
            {
                speedEffectGo.SetActive(false);
            }
        }

        void OnDisable()
        {
        }
  
        /// <summary>
        /// Only runs while active in the hierarchy. It includes inactive child renderers, and
        /// reading .material gives each renderer its own material instance.
        /// </summary>
        public void SetPlanetColor(Color color)
        {
            if(gameObject.activeInHierarchy)
            {
                MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);

                for (int i = 0, count = renderers.Length; i < count; ++i)
                {
                    renderers[i].material.SetColor(ShaderEx.TintColorID, color);
                }
            }
            
        }

		/// <summary>
		/// Decision order: no star data means a lock; a main planet is left as is; a missing info
		/// or unlocked == 0 means a lock; otherwise the model is loaded from the star scene's icon.
		/// </summary>
		public void SetFriendPepresent()
        {
            Scene.StarData data = GameData.LoadStarDataByColliderName(name);
            if(data == null)
            {
                SetLockPrefab ();
                return;
            }
            if (data.isMainPlanet)
            {
                return;
            }
			curDataID = data.id;
            FriendStarInfo starInfo = PlayerManager.GetFriendStarInfoByID(data.id);
            if (starInfo == null)
            {
                SetLockPrefab ();
                return;
            }
            if(starInfo.unlocked == 0)
            {
                SetLockPrefab ();
                return;
            }
			Destroy(_planetGo);
			_planetGo = transform.CreateChild("Planet").gameObject;
			int scenceId = starInfo.scence;
			StarSceneData starSceneData = GameData.LoadStarSceneData(scenceId);
			_planetProxy = GameObjectProxy.CreateGameObject (_planetGo, starSceneData.icon);
			// If the proxy is already instanced, the callback runs at once. Otherwise it runs when
			// AssetInstanced fires.
			if (_planetProxy.isInstanced) {
				OnPlanetLoaded (_planetProxy, EventArgs.Empty);
			} else {
				_planetProxy.AssetInstanced += OnPlanetLoaded;
			}

            nameTextMesh.text = Strings.GetStarVars(data, "text");
            // Unlocked names get this tint; locked names get grey (201, 201, 201) in
            // SetLockPrefab.
            nameTextMesh.color = new Color32(253, 201, 51, 255);
        }

        private void SetLockPrefab()
        {
			Destroy(_planetGo);
			_planetGo = transform.CreateChild("Locked").gameObject;
			_planetProxy = GameObjectProxy.CreateGameObject(_planetGo, lockPrefabPath);
			if (_planetProxy.isInstanced) {
				OnLockLoaded (_planetProxy, EventArgs.Empty);
			} else {
				_planetProxy.AssetInstanced += OnLockLoaded;
			}

            nameTextMesh.text = Strings.GetStarVars(null, "text");
            nameTextMesh.color = new Color32(201, 201, 201, 255);
        }

        /// <summary>
        /// Attaches "Lock" to this planet's parent and zeroes its local rotation there. Moving it
        /// back under its grandparent keeps that world rotation, because SetParent keeps world pose
        /// by default.
        /// </summary>
        private void OnLockLoaded(object sender, EventArgs args)
        {
            _lockTransform = TransformEx.Find(_planetProxy.transform, "Lock");
			if (_lockTransform == null) {
				return;
			}
			Transform grandParent = _lockTransform.parent.parent;
			_lockTransform.SetParent (transform.parent);
			_lockTransform.localRotation = Quaternion.identity;
			_lockTransform.SetParent (grandParent);
        }

        /// <summary>
        /// Spins the loaded model around z from 0 to 360, looping, at speed 0.04.
        /// </summary>
        private void OnPlanetLoaded(object sender, EventArgs args)
        {
			GameObjectProxy proxy = sender as GameObjectProxy;
			Rotate rotate = proxy.theTransform.gameObject.AddComponent<Rotate>();
			rotate.loop = true;
			rotate.speed = 0.04f;
			rotate.fromRotation = Vector3.zero;
			rotate.toRotation = new Vector3(0,0,360);
        }
    }
}
