/*
 * Runs a planet scene's atmosphere: fog, light, colour tints for terrain, entities and decorators,
 * the background and cloud colours, and pooled cloud and decal objects. Most colour and fog values
 * are kept in three TransitionMap instances keyed by name. Each setter updates an existing entry
 * or creates one on first use, and Update advances every map by the frame time. Awake finds the
 * parent PlanetScene, and Load caches its represent, which clouds and decals need before they can
 * be created. The Do* coroutines set values, wait, then set them back.
 */
using ME.Assets;
using ME.Media.Transition;
using ME.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Scene
{
	public class PlanetAtmosphere : MonoBehaviour
	{
		public Material skybox;
		public Material cloudMaterial;

		public GameObject cloudPrefab;

		/// <summary>
		/// Map keys for the background and cloud colour entries; unlike the other entries they are
		/// not passed as shader property names.
		/// </summary>
		public const string BackgroundEntry = "background";
		public const string CloudEntry = "cloud";

		Vector3 _fogOrigin;

		Transform _cloudRoot;
		Transform _decalRoot;

		Material _decalsMaterial;
		Shader _decalsShader;
		Asset _decalsTextureAsset;

		/// <summary>
		/// Rises in each ShowDecal that yields a decal and falls in HideDecal; NewDecalObject alone
		/// leaves it unchanged.
		/// </summary>
		int _activeDecalCount = 0;

		PlanetScene _scene;
		PlanetRepresent _represent;

		/// <summary>
		/// Packs the fog as x = start, y = end, z = density and w = 1 / (start - end), or 1 when
		/// start equals end.
		/// </summary>
		Vector4 _fogSED;
		TransitionMap<float> _floatMap = new TransitionMap<float>();
		TransitionMap<Color> _colorMap = new TransitionMap<Color>();
		TransitionMap<Vector4> _vectorMap = new TransitionMap<Vector4>();

		Color _terrainColor = Color.white;
		Color _entityColor = Color.white;
		Color _decoratorColor = Color.white;

		Color _globalColor = Color.white;

		/// <summary>
		/// Not normalised and not sent to shaders until the lightVector setter runs.
		/// </summary>
		Vector3 _lightVector = new Vector3(-0.59f, 5, -2.36f);

		/// <summary>
		/// Cloud models are reused oldest first (index 0), while decals are reused from the end of
		/// their pool.
		/// </summary>
		List<GameObject> _cloudModelPool = new List<GameObject>();
		List<PlanetCloud> _clouds = new List<PlanetCloud>();

		List<PlanetDecal> _decalPool = new List<PlanetDecal>();

		public int activeDecalCount
		{
			get { return _activeDecalCount; }
		}

		public int activeCloudCount
		{
			get { return _clouds.Count; }
		}

		/// <summary>
		/// Stores all four components as given, so w is not recomputed; Clear passes zero, which
		/// leaves w at 0.
		/// </summary>
		public Vector4 fogSED_Internal
		{
			get { return _fogSED; }
			set
			{
				_fogSED = value;
				// SetValue returns false when no entry exists yet, and Create then adds one
				// holding the value; every setter below follows this pattern.
				if (!_vectorMap.SetValue("_ME_FogSED", _fogSED))
					ShaderVector4.Create(_vectorMap, "_ME_FogSED", "_ME_FogSED", _fogSED);
			}
		}

		public float fogStart
		{
			get { return _fogSED.x; }
			set
			{
				_fogSED.x = value;
				// Example: start 10 and end 50 give w = 1 / (10 - 50) = -0.025. Equal values would
				// divide by zero, so w falls back to 1.
				_fogSED.w = _fogSED.x != _fogSED.y ? 1.0f / (_fogSED.x - _fogSED.y) : 1.0f;
				if (!_vectorMap.SetValue("_ME_FogSED", _fogSED))
					ShaderVector4.Create(_vectorMap, "_ME_FogSED", "_ME_FogSED", _fogSED);
			}
		}

		public float fogEnd
		{
			get { return _fogSED.y; }
			set
			{
				_fogSED.y = value;
				_fogSED.w = _fogSED.x != _fogSED.y ? 1.0f / (_fogSED.x - _fogSED.y) : 1.0f;
				if (!_vectorMap.SetValue("_ME_FogSED", _fogSED))
					ShaderVector4.Create(_vectorMap, "_ME_FogSED", "_ME_FogSED", _fogSED);
			}
		}

		public float fogDensity
		{
			get { return _fogSED.z; }
			set
			{
				_fogSED.z = value;
				if (!_vectorMap.SetValue("_ME_FogSED", _fogSED))
					ShaderVector4.Create(_vectorMap, "_ME_FogSED", "_ME_FogSED", _fogSED);
			}
		}

		public Color fogColor
		{
			get { return _colorMap.GetValue("_ME_FogColor"); }
			set
			{
				if (!_colorMap.SetValue("_ME_FogColor", value))
					ShaderColor.Create(_colorMap, "_ME_FogColor", "_ME_FogColor", value);
			}
		}

		public Vector3 fogOrigin
		{
			get { return _fogOrigin; }
			set
			{
				_fogOrigin = value;
				// Written straight to the global shader value, bypassing the transition maps.
				Shader.SetGlobalVector("_ME_FogOrigin", _fogOrigin);
			}
		}

		public Vector3 lightVector
		{
			get { return _lightVector; }
			set
			{
				// Normalised before it is stored and sent, so the getter returns a unit vector;
				// Vector3.Normalize returns zero for a near-zero input.
				_lightVector = Vector3.Normalize(value);
				Shader.SetGlobalVector("_ME_LightDir", _lightVector);
			}
		}

		public Color lightColor
		{
			get { return _colorMap.GetValue("_ME_LightColor"); }
			set
			{
				if (!_colorMap.SetValue("_ME_LightColor", value))
					ShaderColor.Create(_colorMap, "_ME_LightColor", "_ME_LightColor", value);
			}
		}

		/// <summary>
		/// Multiplies the terrain and decorator colours only; the entity colour is not affected.
		/// </summary>
		public Color globalColor
		{
			get { return _globalColor; }
			set
			{
				_globalColor = value;
				_UpdateTerrainColor();
				_UpdateDecoratorColor();
			}
		}

		public Color terrainColor
		{
			get { return _terrainColor; }
			set
			{
				_terrainColor = value;
				_UpdateTerrainColor();
			}
		}

		void _UpdateTerrainColor()
		{
			// Example: terrain (1, 0.5, 0.5, 1) times global (0.5, 0.5, 0.5, 1) gives (0.5, 0.25,
			// 0.25, 1).
			Color color = _terrainColor * _globalColor;
			if (!_colorMap.SetValue("_ME_TerColor", color))
				ShaderColor.Create(_colorMap, "_ME_TerColor", "_ME_TerColor", color);
		}

		public Color entityColor
		{
			get { return _entityColor; }
			set
			{
				_entityColor = value;
				_UpdateEntityColor();
			}
		}

		void _UpdateEntityColor()
		{
			Color color = _entityColor;
			if (!_colorMap.SetValue("_ME_EntColor", color))
				ShaderColor.Create(_colorMap, "_ME_EntColor", "_ME_EntColor", color);
		}

		public Color decoratorColor
		{
			get { return _decoratorColor; }
			set
			{
				_decoratorColor = value;
				_UpdateDecoratorColor();
			}
		}

		void _UpdateDecoratorColor()
		{
			Color color = _decoratorColor * _globalColor;
			if (!_colorMap.SetValue("_ME_DecColor", color))
				ShaderColor.Create(_colorMap, "_ME_DecColor", "_ME_DecColor", color);
		}

		public Color backgroundColor
		{
			get { return _colorMap.GetValue(BackgroundEntry); }
			set
			{
				if (!_colorMap.SetValue(BackgroundEntry, value))
					BackgroundColor.Create(_colorMap, BackgroundEntry, value);
			}
		}

		/// <summary>
		/// The entry is bound to whatever cloudMaterial holds on the first set; later sets only
		/// change the value.
		/// </summary>
		public Color cloudColor
		{
			get { return _colorMap.GetValue(CloudEntry); }
			set
			{
				if (!_colorMap.SetValue(CloudEntry, value))
					MaterialColor.Create(_colorMap, CloudEntry, cloudMaterial, value);
			}
		}

		/// <summary>
		/// Releases the previous decal texture (handler removed, reference dropped) before
		/// requesting the new one, so repeated loads don't stack handlers or references. Needs
		/// Awake to have found the scene.
		/// </summary>
		public void Load()
		{
			SceneData sceneData = _scene.data;

			_represent = _scene.represent;

			if (_decalsTextureAsset != null)
			{
				_decalsTextureAsset.Loaded -= _decalsTextureAsset_AssetLoaded;
				_decalsTextureAsset.RemoveReference();
				_decalsTextureAsset = null;
			}

			// CreateAsset may return null, in which case no handler is attached and decals get no
			// texture from this asset.
			_decalsTextureAsset = RequestActivity.CreateAsset<Texture2D>(sceneData.decals, Asset.PriorityValue(false));
			if (_decalsTextureAsset != null)
				_decalsTextureAsset.Loaded += _decalsTextureAsset_AssetLoaded;
		}

		void _decalsTextureAsset_AssetLoaded(Asset asset)
		{
			// Only applies when the shared decal material already exists; if it is created later,
			// ShowDecal copies the texture in itself.
			if (_decalsMaterial != null && _decalsTextureAsset != null)
				_decalsMaterial.mainTexture = _decalsTextureAsset.Cast<Texture>();
		}

		void Awake()
		{
			_scene = GetComponentInParent<PlanetScene>();

			_cloudRoot = this.transform.CreateChild("Clouds");
			_decalRoot = this.transform.CreateChild("Decals");

			RenderSettings.skybox = skybox;
		}

		/// <summary>
		/// Transition maps advance before the clouds, so clouds see this frame's values.
		/// </summary>
		void Update()
		{
			int n = _clouds.Count;
			float dt = Time.deltaTime;

			_floatMap.Update(dt);
			_colorMap.Update(dt);
			_vectorMap.Update(dt);

			for (int i = 0; i < n; i++)
			{
				PlanetCloud cloud = _clouds[i];
				cloud.Update(dt);
			}
		}

		/// <summary>
		/// Destroys the shared decal material created here and releases the texture reference.
		/// </summary>
		void OnDestroy()
		{
			if (_decalsMaterial != null)
			{
				GameObject.Destroy(_decalsMaterial);
				_decalsMaterial = null;
			}

			if (_decalsTextureAsset != null)
			{
				_decalsTextureAsset.Loaded -= _decalsTextureAsset_AssetLoaded;
				_decalsTextureAsset.RemoveReference();
				_decalsTextureAsset = null;
			}
		}

		/// <summary>
		/// Sets tints and fog to black and zero, then flushes all maps; globalColor, light,
		/// background and cloud colour are left as they were.
		/// </summary>
		public void Clear()
		{
			decoratorColor = Color.black;
			entityColor = Color.black;
			terrainColor = Color.black;

			fogOrigin = Vector3.zero;
			fogColor = Color.black;
			fogSED_Internal = Vector4.zero;

			FlushTransitionValues();
		}

		public void FlushTransitionValues()
		{
			_floatMap.FlushValue();
			_colorMap.FlushValue();
			_vectorMap.FlushValue();
		}

		/// <summary>
		/// Float overload: v becomes the x speed, the cloud always moves and the created cloud is
		/// not returned.
		/// </summary>
		public void NewCloud(float x, float y, float z, float v, int id)
		{
			NewCloud(new Vector3(x, y, z), new Vector3(v, 0, 0), id, true);
		}

		public PlanetCloud NewCloud(Vector3 pos2d, Vector3 speed2d, int id, bool move)
		{
			// Returns null until Load has cached the represent.
			if (_represent == null)
				return null;

			PlanetCloud cloud = new PlanetCloud(_represent, this, id);
			cloud.position2d = pos2d;
			cloud.speed2d = speed2d;
			// Scale grows with squared speed: speed (2, 0, 0) gives 4 * 20 = 80 on each axis, and
			// zero speed gives zero scale.
			cloud.scale = Vector3.one * speed2d.sqrMagnitude * 20.0f;
			cloud.enabled = true;
			cloud.isMoving = move;

			_clouds.Add(cloud);

			return cloud;
		}

		public void DeleteCloud(PlanetCloud cloud)
		{
			if (cloud == null)
				return;

			cloud.enabled = false;
			_clouds.Remove(cloud);
		}

		/// <summary>
		/// Returns the nearest cloud whose grid squared distance is under 8, or null. Example:
		/// distances 3, 5 and 9 pick the cloud at 3; ties keep the earlier cloud.
		/// </summary>
		public PlanetCloud GetCloudAt(Vector3 pos2d)
		{
			if (_represent == null)
				return null;

			int n = _clouds.Count;
			float d = float.MaxValue;
			PlanetCloud ret = null;

			for (int i = 0; i < n; i++)
			{
				PlanetCloud cloud = _clouds[i];
				float r = _scene.grid.DistanceSquared(cloud.position2d, pos2d);
				if (r < 8.0f && r < d)
				{
					d = r;
					ret = cloud;
				}
			}

			return ret;
		}

		public void ForEachCloud(Action<PlanetCloud> callback)
		{
			int n = _clouds.Count;
			for (int i = 0; i < n; i++)
				callback(_clouds[i]);
		}

		/// <summary>
		/// Reuses the most recently pooled decal and reactivates it; a new decal is parented under
		/// the decal root and given the current represent.
		/// </summary>
		public PlanetDecal NewDecalObject()
		{
			if (_represent == null)
				return null;

			PlanetDecal decal = null;
			int n = _decalPool.Count;
			if (n > 0)
			{
				decal = _decalPool[n - 1];
				_decalPool.RemoveAt(n - 1);
				decal.gameObject.SetActive(true);
			}
			else
			{
				GameObject ob = GameObjectEx.Create("decal");
				ob.transform.parent = _decalRoot;
				decal = ob.AddComponent<PlanetDecal>();
				decal.represent = _represent;
			}

			return decal;
		}

		public PlanetDecal ShowDecal(string name, Color32 color, float size, float height, bool isAdd = false)
		{
			// Empty name or zero size returns null without touching the pool or counter.
			if (string.IsNullOrEmpty(name) || size == 0)
				return null;

			PlanetDecalData data = GameData.LoadPlanetDecalData(name);
			if (data == null)
			{
				GameLog.Warning(ELogCat.Scene, "找不到decal: {0}", name);
				return null;
			}

			PlanetDecal decal = NewDecalObject();
			if (decal != null)
			{
				_activeDecalCount++;

				// The shared material is created once from a shader looked up by name; if the
				// shader is not found, the decal gets the null material.
				if (_decalsMaterial == null)
				{
					if (_decalsShader == null)
						_decalsShader = Shader.Find("ME/Scene/Shadow");
					if (_decalsShader != null)
					{
						_decalsMaterial = new Material(_decalsShader);
						if (_decalsTextureAsset != null)
							_decalsMaterial.mainTexture = _decalsTextureAsset.Cast<Texture>();
					}
				}
				if (decal.material != _decalsMaterial)
					decal.material = _decalsMaterial;

				decal.gameObject.layer = isAdd ? LayerMask.NameToLayer("MEProjector") : LayerMask.NameToLayer("MEProjector");
				decal.Reset(data, color, size, height);
			}

			return decal;
		}

		/// <summary>
		/// Uses the caller's material instead of the shared decal material, with no data lookup.
		/// </summary>
		public PlanetDecal ShowDecal(Material mat, Color32 color, float size, float height, bool isAdd = false)
		{
			if (size == 0)
				return null;

			PlanetDecal decal = NewDecalObject();
			if (decal != null)
			{
				_activeDecalCount++;

				decal.material = mat;
				decal.gameObject.layer = isAdd ? LayerMask.NameToLayer("MEProjector") : LayerMask.NameToLayer("MEProjector");
				decal.Reset(color, size, height);
			}

			return decal;
		}

		/// <summary>
		/// Clears the material so a pooled decal holds no material, then nulls the caller's
		/// variable through the ref parameter.
		/// </summary>
		public void HideDecal(ref PlanetDecal decal)
		{
			if (decal != null)
			{
				decal.material = null;

				_activeDecalCount--;
				_decalPool.Add(decal);
				decal.gameObject.SetActive(false);

				decal = null;
			}
		}

		/// <summary>
		/// Takes the oldest pooled model, or instantiates the prefab under the cloud root.
		/// </summary>
		internal GameObject _NewCloudModel()
		{
			if (_cloudModelPool.Count > 0)
			{
				GameObject ret = _cloudModelPool[0];
				_cloudModelPool.RemoveAt(0);
				ret.SetActive(true);
				return ret;
			}

			GameObject go = GameObject.Instantiate(cloudPrefab);
			go.transform.parent = _cloudRoot;
			go.SetActive(true);
			return go;
		}

		internal void _DeleteCloudModel(GameObject go)
		{
			go.SetActive(false);
			_cloudModelPool.Add(go);
		}

		public void DoBlack(float _time, float _power, float _delay)
		{
			// StartCoroutine fails on an inactive object, so the effect is skipped when this
			// object is not active.
			if (this.gameObject != null && this.gameObject.activeInHierarchy)
				StartCoroutine(_DoBlack(_time, _power, _delay));
		}

		IEnumerator _DoBlack(float time, float power, float delay)
		{
			if (delay > 0.0f)
				yield return new WaitForSeconds(delay);

			// Example: power 0.7 gives a global grey of 0.3, darkening terrain and decorators to
			// 30%.
			power = 1.0f - power;
			this.globalColor = new Color(power, power, power, 1);

			// Relies on the terrain and entity entries already existing, for example after Clear
			// or after their colours were set.
			_colorMap.GetTransition<ShaderColor>("_ME_TerColor").speed = 0.3f;
			_colorMap.GetTransition<ShaderColor>("_ME_EntColor").speed = 0.3f;

			yield return new WaitForSeconds(time);

			// Restores white rather than the earlier global colour, and returns the two speeds to
			// 0.05.
			this.globalColor = Color.white;

			_colorMap.GetTransition<ShaderColor>("_ME_TerColor").speed = 0.05f;
			_colorMap.GetTransition<ShaderColor>("_ME_EntColor").speed = 0.05f;
		}

		public void DoEnvironment(Color color, float time, float delay)
		{
			StartCoroutine(_DoEnvironment(color, time, delay));
		}

		IEnumerator _DoEnvironment(Color color, float time, float delay)
		{
			if (delay > 0.0f)
				yield return new WaitForSeconds(delay);

			// Read after the delay, so the colour restored is the one current when the effect
			// starts.
			Color c = this.backgroundColor;

			this.backgroundColor = color;
			yield return new WaitForSeconds(time);
			this.backgroundColor = c;
		}

		public void DoFog(Color color, float density, float start, float end, float time, float delay)
		{
			StartCoroutine(_DoFog(color, density, start, end, time, delay));
		}

		IEnumerator _DoFog(Color color, float density, float start, float end, float time, float delay)
		{
			if (delay > 0.0f)
				yield return new WaitForSeconds(delay);

			Color oldColor = this.fogColor;
			float oldDensity = this.fogDensity;
			float oldStart = this.fogStart;
			float oldEnd = this.fogEnd;

			this.fogColor = color;
			this.fogDensity = density;
			// Setting start and then end recomputes w twice; after the second set it matches the
			// new pair.
			this.fogStart = start;
			this.fogEnd = end;
			yield return new WaitForSeconds(time);
			this.fogColor = oldColor;
			this.fogDensity = oldDensity;
			this.fogStart = oldStart;
			this.fogEnd = oldEnd;
		}

		public void DoLight(Color color, Vector3 vector, float time, float delay)
		{
			StartCoroutine(_DoLight(color, vector, time, delay));
		}

		IEnumerator _DoLight(Color color, Vector3 vector, float time, float delay)
		{
			if (delay > 0.0f)
				yield return new WaitForSeconds(delay);

			Color oldColor = this.lightColor;
			// Already normalised by the setter, so restoring it sends the same unit vector back.
			Vector3 oldVector = this.lightVector;

			this.lightColor = color;
			this.lightVector = vector;
			yield return new WaitForSeconds(time);
			this.lightColor = oldColor;
			this.lightVector = oldVector;
		}
	}
}
