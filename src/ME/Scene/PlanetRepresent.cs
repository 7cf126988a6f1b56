/*
 * Builds and maintains a spherical terrain patch, `_rangeSize` tiles per side, around a movable
 * centre. Tile heights and colours come from a grid, and a shared dynamic mesh plus an optional
 * water surface are refreshed from them. `Load` sizes the patch, requests the tile-set XML and
 * texture assets, and fills the static index, UV and normal arrays. After that, `SetPosition` and
 * the settings setters only raise `_needRebuildAll`, and `LateUpdate` rebuilds vertices, colours
 * and smoothed normals at most once per frame. The public Translate, Raycast and renderability
 * helpers convert between grid coordinates and points on the sphere. Grid ("2d") coordinates are
 * four times tile ("Rp") units.
 */
using UnityEngine;
using System.Xml;
using System;
using System.IO;
using ME.Utils;
using ME;
using ME.Assets;

namespace ME.Scene
{
	public class PlanetRepresent : MonoBehaviour, IPerformanceApartment
	{
		public const float TexcoordsFix = 0.5f;
        /// <summary>
        /// Set by `SetupConvertTileIndexArrayProc` from `_tileTextureLayer`, and applied to every
        /// tile's colour in `RebuildAll`. It must be assigned before the first rebuild, which is
        /// why `Awake` calls the setup first.
        /// </summary>
        private Func<Color32, Color32> _ConvertTileIndexArray = null;
        private PlanetAtmosphere _atmoshpere = null;
        private PlanetCamera _camera = null;
		public Camera projectorCamera;
		private Transform _transform;
        private int _tileTextureLayer = -1;
		private bool _isEnabled;
		private bool _initialized;

		/// <summary>
		/// Static, so every instance shares one mesh and one material. `OnApplicationQuit` destroys
		/// both and nulls them so the next `Awake` can recreate them.
		/// </summary>
		private static Mesh _terrainMesh = null;
		private static Material _terrainMaterial = null;
        /// <summary>
        /// Edge length used for the far corners of each quad in `RebuildAll`. Tile origins still
        /// step by 1, so any value other than 1 makes quads overlap or leave gaps.
        /// </summary>
        private float _tileSize = 1f;
        /// <summary>
        /// Added to `_posRp` to give the atmosphere's fog origin, in the setter, in `SetPosition`
        /// and in `Load`.
        /// </summary>
        private Vector3 _fogOffset = new Vector3(0, 0, -5);

		private Asset _tileXmlAsset = null;
		private Asset _tileTexAsset = null;

		private Transform _terrainNode = null;
		private Renderer _terrainRenderer = null;

		private Vector3 _posRpWrap;
        private Vector3 _originRP;
		/// <summary>
		/// Patch centre in tile units, with y always forced to 0. The transform is placed here, and
		/// the sphere centre `_originRP` sits `_radius` below it.
		/// </summary>
		private Vector3 _posRp;
		private Vector3 _pos2dWrap;
		/// <summary>
		/// Lower corner of the patch, the centre minus half the range on x and z. Its truncated
		/// integer parts are the world tile of patch cell (0,0) in `RebuildAll`.
		/// </summary>
		private Vector3 _minRP;

		private int _horizTileUnits;
		private TileSetManager _tileSetMgr;

		/// <summary>
		/// Per-vertex data for the shared mesh, four unshared vertices per tile and two faces per
		/// tile. The arrays are static, so every instance writes the same buffers, and
		/// `SetupMeshData` reallocates them only when the tile count changes.
		/// </summary>
		private static Vector3[] _vertices;
		private static Vector3[] _normals;
		private static Vector3[] _normal_face;
		private static Vector3[] _normal_flat;
		private static Color32[] _tileIndexArrays;
		private static Vector2[] _texcoords;
		private static int[] _triangles;


		/// <summary>
		/// Tiles per side of the rendered patch. `Load` recomputes it from the scene's cull and
		/// size values.
		/// </summary>
		private int _rangeSize = 50;
		private int _culling = 100;
		/// <summary>
		/// Added to `_rangeSize` before scaling by 4 into `_extendedRangeSize2d`. With the
		/// defaults, (-25 + 50) * 4 = 100 grid units.
		/// </summary>
		private int _extendSize = -25;
		/// <summary>
		/// Half-width, in grid units, that `IsRenderable` accepts on each axis. It is refreshed
		/// only in `Load` and in the `extendSize` setter.
		/// </summary>
		private int _extendedRangeSize2d;

		[SerializeField]
		private float _radius = 64;

		private PlanetGrid _grid;

		private PlanetWater _water;
		private bool _waterEnabled = true;

		/// <summary>
		/// Raised by setters, `SetPosition` and enable changes, and consumed by `LateUpdate`, so
		/// several changes in one frame cost a single rebuild.
		/// </summary>
		private bool _needRebuildAll;

		public bool needRebuildAll { get { return _needRebuildAll; } }

		public event EventHandler Initialized;
		public event EventHandler PositionChanged;
		public event EventHandler Refreshed;
		public event EventHandler RadiusChanged;

		#region public settings

		#region water

		public bool isWaterEnabled
		{
			get { return _waterEnabled; }
			set
			{
				if (_waterEnabled != value)
				{
					_waterEnabled = value;
					if (_water != null) _water.enabled = value;
				}
			}
		}

		/// <summary>
		/// Reads 0 and ignores writes when there is no `PlanetWater` child. A change flags a
		/// rebuild directly instead of going through `NotifyRebuildAll`.
		/// </summary>
		public float waterOffset
		{
			get { return _water != null ? _water.mesh_offset : 0; }
			set
			{
				if (_water != null)
				{
					if (_water.mesh_offset != value)
					{
						_water.mesh_offset = value;
						_needRebuildAll = true;
					}
				}
			}
		}
		#endregion




        public float tileSize
        {
            get { return _tileSize; }
            set
            {
                if (_tileSize != value)
                {
                    _tileSize = value;
                    NotifyRebuildAll();
                }
            }
        }

        /// <summary>
        /// 0: Sand
        /// 1: Grass
        /// 2: Stone
        /// 3: Ice
        /// else: All
        /// </summary>
        /// <value>The index of the layer.</value>
        public int tileTextureLayer
        {
            get { return _tileTextureLayer; }
            set 
            {
                // Values of 4 and above collapse to -1, and every value outside 0..2 selects the
                // pass-through converter, so 3, -1 and -5 all show every layer.
                if (value >= 4) value = -1;
                if (_tileTextureLayer != value)
                {
                    _tileTextureLayer = value;
                    SetupConvertTileIndexArrayProc();
                    NotifyRebuildAll();
                }
            }
        }

		public bool isEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					if (_isEnabled)
					{
						_OnEnabled();
					}
					else
					{
						_OnDisabled();
					}
				}
			}
		}

		public bool initialized
		{ get { return _initialized; } }

		public Bounds bounds { get { return _terrainMesh.bounds; } }
		public Vector3[] vertices { get { return _vertices; } }
		public Vector3[] normals { get { return _normals; } }
		public Vector3[] faceNormals { get { return _normal_face; } }
		public Vector2[] texcoords { get { return _texcoords; } }
		public int[] triangles { get { return _triangles; } }
		public float radius
		{
			get { return _radius; }
			// Moves the terrain node to (0, -radius, 0) so mesh vertices, which are built relative
			// to the sphere centre, line up with it. It then reapplies the current position so
			// `_originRP` and the rebuild follow the new radius.
			set { if(_radius != value) {
				this._radius = value;
					OnPositionChanged(new Vector3(0, -_radius, 0));
				SetPosition(_posRp);
				if(RadiusChanged != null) RadiusChanged(this, EventArgs.Empty);
			} }
		}

		public int extendSize
		{
			get{ return _extendSize; }
			set 
			{ 
				if(_extendSize != value) 
				{
					_extendSize = value;
					// Keeps `_extendedRangeSize2d` in step with the new value, using the current
					// `_rangeSize`.
					_extendedRangeSize2d = (_extendSize + _rangeSize) * 4;
				}
			}
		}
		public int culling { get { return _culling; } }
		public int rangeSize { get { return _rangeSize; } }
		public Vector3 origin { get { return _originRP; } }
		public Vector3 positionRp
		{
			get { return _posRp; }
			set
			{ if(_posRp != value) SetPosition(value); }
		}

        public Vector3 fogOffset
        {
            get { return _fogOffset; }
            set
            {
                if (_fogOffset != value)
                {
                    _fogOffset = value;
                    if (_atmoshpere != null)
                    {
                        _atmoshpere.fogOrigin = _posRp + _fogOffset;
                    }
                }
            }
        }

		public Vector3 pos2dWrap { get { return _pos2dWrap; } }
				
		public Vector3 posRpWrap { get { return _posRpWrap; } }

		public Vector3 minRp { get { return _minRP; } private set {_minRP = value;} }

		public int horizTileUnits { get { return _horizTileUnits; } }

		public TileSetManager tileSetManager { get { return _tileSetMgr; } }

        public Transform terrainNode { get { return _terrainNode; } }
		public Texture tileSetTexture { get { return _terrainMaterial != null ? _terrainMaterial.mainTexture : null; } }

		#endregion

        /// <summary>
        /// Picks how a tile's four colour channels are rewritten before they reach the mesh. Layer
        /// 0 copies r into all four channels. Layer 1 keeps r and copies g into the rest. Layer 2
        /// keeps r and g and copies b into a. For example, (5,7,9,11) on layer 1 becomes (5,7,7,7),
        /// and any other layer returns the colour unchanged.
        /// </summary>
        void SetupConvertTileIndexArrayProc()
        {
            switch (_tileTextureLayer)
            {
                case 0:
                    _ConvertTileIndexArray = (Color32 o) => { return new Color32(o.r, o.r, o.r, o.r); };
                    break;
                case 1:
                    _ConvertTileIndexArray = (Color32 o) => { return new Color32(o.r, o.g, o.g, o.g); };
                    break;
                case 2:
                    _ConvertTileIndexArray = (Color32 o) => { return new Color32(o.r, o.g, o.b, o.b); };
                    break;
                case 3:
                default:
                    _ConvertTileIndexArray = (Color32 o) => { return o; };
                    break;
            }
        }

        /// <summary>
        /// Only x and z of the argument are used. The grid-dependent parts (wrapping, moving the
        /// transform, syncing the camera) run only after `Load` has set `_grid`, but the rebuild is
        /// flagged either way.
        /// </summary>
        public void SetPosition(Vector3 value)
        {
			_posRp = new Vector3(value.x, 0f, value.z);
			_originRP = new Vector3(_posRp.x, _posRp.y - _radius, _posRp.z);
			// With `_rangeSize` 50 and a position of (100,0,200), the patch corner becomes
			// (75,0,175).
			minRp = new Vector3(_posRp.x - _rangeSize * 0.5f, 0, _posRp.z - _rangeSize * 0.5f);
			if (_grid != null)
			{
				// The wrapped tile position is scaled by 4 into grid units so `IsRenderable` and
				// `Distance` can compare grid positions against it.
				_posRpWrap = _grid.WrapTile(_posRp);
				_pos2dWrap = _posRpWrap * 4f; //Tile2World
				_transform.localPosition = _posRp;

				_camera.OnCameraPositionSync();
			}
			if (_atmoshpere != null)
			{
				_atmoshpere.fogOrigin = _posRp + _fogOffset;
			}
			NotifyRebuildAll();
        }

		/// <summary>
		/// Runs before `Load`. It prepares the colour converter, places the terrain node, and
		/// creates the shared mesh on first use. The material is created only when the terrain
		/// shader exists and is supported, otherwise the renderer gets a null material. A mesh
		/// filter and renderer are added to the "surface" child on every `Awake`.
		/// </summary>
		void Awake()
        {
            SetupConvertTileIndexArrayProc();
			_transform = this.transform;
			_water = GetComponentInChildren<PlanetWater>();
			_terrainNode = _transform.FindChild("surface");
			OnPositionChanged( new Vector3( 0, -_radius, 0 ) );

			if (_terrainMesh == null)
			{
				_terrainMesh = new Mesh();
				_terrainMesh.name = "dyn_terrain";
				_terrainMesh.MarkDynamic();
			}

			if (_terrainMaterial == null && ShaderProg.Terrain != null && ShaderProg.Terrain.isSupported)
			{
				_terrainMaterial = new Material(ShaderProg.Terrain);
			}

			// Each instance's filter points at the same static mesh, so instances draw whatever
			// the last rebuild wrote.
			_terrainNode.gameObject.AddComponent<MeshFilter>().mesh = _terrainMesh;
			_terrainRenderer = _terrainNode.gameObject.AddComponent<MeshRenderer>();
			_terrainRenderer.sharedMaterial = _terrainMaterial;

			GameMonitor.AddPerformanceApartment(this);
        }

		void _OnEnabled()
		{
			if (_terrainRenderer != null) _terrainRenderer.enabled = true;
			if (_water != null) _water.enabled = _waterEnabled;
			_needRebuildAll = true;
		}

		void _OnDisabled()
		{
			if (_terrainRenderer != null) _terrainRenderer.enabled = false;
			if (_water != null) _water.enabled = false;
			_needRebuildAll = true;
		}

		/// <summary>
		/// Rebuilding here, after all Update calls, lets every position and setting change made
		/// this frame land in one pass.
		/// </summary>
		void LateUpdate()
		{
			if (_needRebuildAll) RebuildAll();
		}

		/// <summary>
		/// Unhooks and releases both asset handles so a load that finishes later cannot touch this
		/// destroyed object. The texture is cleared from the shared material but the material
		/// itself is kept.
		/// </summary>
		void OnDestroy()
		{
			GameMonitor.RemovePerformanceApartment(this);
			if(_terrainMaterial != null) _terrainMaterial.mainTexture = null;
			if (_tileXmlAsset != null)
			{
				_tileXmlAsset.Loaded -= _tileXmlAsset_Loaded;
				_tileXmlAsset.RemoveReference();
				_tileXmlAsset = null;
			}
			if (_tileTexAsset != null)
			{
				_tileTexAsset.Loaded -= _tileTexAsset_AssetLoaded;
				_tileTexAsset.RemoveReference();
				_tileTexAsset = null;
			}
		}

		/// <summary>
		/// The static mesh and material survive individual instances, so they are destroyed only
		/// here.
		/// </summary>
		void OnApplicationQuit()
		{
			if (_terrainMesh != null)
			{
				Destroy(_terrainMesh);
				_terrainMesh = null;
			}
			if (_terrainMaterial != null)
			{
				Destroy(_terrainMaterial);
				_terrainMaterial = null;
			}
		}

		/// <summary>
		/// Call once the scene data, grid, atmosphere and camera exist. Order matters: the range
		/// size is needed by `SetupMeshData` and the projector, and the tile set must exist before
		/// the XML callback fills its layers. The patch is enabled at the end even if nothing
		/// enabled it before.
		/// </summary>
		public void Load(PlanetScene scene)
		{
			SceneData sceneData = scene.data;
			int texWidth = sceneData.texWidth;
			int texHeight = sceneData.texHeight;
			PlanetProjector projector = GetComponentInChildren<PlanetProjector>();
			// The range is the cull value (50 when cull is 0), capped at scene size minus 10 and
			// never below 10. For cull 0 and size 40 this gives min(50, 30) = 30. Culling then
			// becomes 90, and with the default extend size of -25 the renderable half-width is
			// (-25 + 30) * 4 = 20.
			_rangeSize = Mathf.Max(Mathf.Min(scene.cull == 0 ? 50 : scene.cull, scene.size - 10), 10);
			_extendedRangeSize2d = (_extendSize + _rangeSize) * 4;

			_culling = _rangeSize * 3;

			_atmoshpere = scene.atmosphere;
			_camera = scene.planetCamera;
			if (_atmoshpere == null) Debug.LogError("_atmoshpere");
			else
			{
				_atmoshpere.fogOrigin = _posRp + _fogOffset;
				_atmoshpere.decoratorColor = Color.white;
			}
			if (_camera == null) Debug.LogError("_camera");

			_grid = scene.grid;

			// For a 1024 by 512 texture this gives 16 horizontal units and (1024/512) * (512/256)
			// = 4 tile sets. `_Vars` becomes (16, 0.0625, 0.0625, 0.125).
			_horizTileUnits = texWidth / 64;
			_tileSetMgr = new TileSetManager(_horizTileUnits, (texWidth / 512) * (texHeight / 256));
			if (_terrainMaterial != null)
			{
				_terrainMaterial.SetVector("_Vars", new Vector4(_horizTileUnits, 1.0f / _horizTileUnits, 64.0f / texWidth, 64.0f / texHeight));
			}

			if (_tileXmlAsset != null)
			{
				_tileXmlAsset.Loaded -= _tileXmlAsset_Loaded;
				_tileXmlAsset.RemoveReference();
				_tileXmlAsset = null;
			}
			// Without a tile description the scene's texture is requested directly. Otherwise the
			// texture name comes from the XML's "root" element once that asset loads.
			if (string.IsNullOrEmpty(sceneData.tile))
			{
				_CreateTexture(sceneData.texture);
			}
			else
			{
				_tileXmlAsset = RequestActivity.CreateAsset<TextAsset>("terrain/" + sceneData.tile, Asset.PriorityValue(false));
				if (_tileXmlAsset != null) _tileXmlAsset.Loaded += _tileXmlAsset_Loaded;
			}

			// Resets the centre, origin and corner to zero-based values, so call `SetPosition`
			// after `Load` to move the patch.
			SetupMeshData(texWidth, texHeight);

			projector.Initialize(this);

			// Handlers run while `initialized` still reads false and before the patch is enabled.
			if(Initialized != null) Initialized(this, EventArgs.Empty);
			_initialized = true;
			if(_isEnabled == false)
			{
				_isEnabled = true;
				_OnEnabled();
			}
		}
		/// <summary>
		/// Walks every element of the tile XML. Each "tex" element takes the next slot number in
		/// order, starting at 0, with its "layer" attribute parsed as an int (default 0) and its
		/// "fx" string. A "root" element requests the texture "terrain/" plus its "file" attribute.
		/// Parse errors are logged, and the asset is released whether or not parsing succeeded.
		/// </summary>
		private void _tileXmlAsset_Loaded(Asset asset)
		{
			TextAsset txt = asset.Cast<TextAsset>();
			if (txt != null)
			{
				try
				{
					using (StringReader reader = new StringReader(Converter.StripBOM(txt.text)))
					using (var xr = XmlReader.Create(reader))
					{
						string xc;
						int xi = 0;
						while (xr.Read())
						{
							if (xr.NodeType == XmlNodeType.Element)
							{
								switch (xr.Name)
								{
									case "tex":
										{
											int index = Converter.Parse(xr["layer"], 0);
											xc = xr["fx"];
											_tileSetMgr.SetLayer(xi++, index, xc);
											break;
										}
									case "root":
										{
											_CreateTexture("terrain/" + xr["file"]);
											break;
										}
									default: break;
								}
							}
						}
						xr.Close();
						reader.Close();
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}
			// The handle is dropped after one parse, so later reloads of the same asset are
			// ignored.
			if (_tileXmlAsset != null)
			{
				_tileXmlAsset.Loaded -= _tileXmlAsset_Loaded;
				_tileXmlAsset.RemoveReference();
				_tileXmlAsset = null;
			}
		}

		/// <summary>
		/// Releases any earlier texture request before starting a new one, so only the latest
		/// texture can reach the material.
		/// </summary>
		private void _CreateTexture(string texture)
		{
			if (_tileTexAsset != null)
			{
				_tileTexAsset.Loaded -= _tileTexAsset_AssetLoaded;
				_tileTexAsset.RemoveReference();
				_tileTexAsset = null;
			}
			_tileTexAsset = RequestActivity.CreateAsset<Texture2D>(texture, Asset.PriorityValue(false));
			if (_tileTexAsset != null) _tileTexAsset.Loaded += _tileTexAsset_AssetLoaded;
		}
		/// <summary>
		/// The check on the held handle makes a texture that arrives after release leave the
		/// material alone.
		/// </summary>
		private void _tileTexAsset_AssetLoaded(Asset asset)
		{
			if (_tileTexAsset != null && _terrainMaterial != null)
			{
				_terrainMaterial.mainTexture = _tileTexAsset.Cast<Texture>();
			}
		}


		/// <summary>
		/// Builds the parts of the mesh that never change with position. These are two triangles
		/// per tile, (v, v+1, v+2) and (v, v+2, v+3), identical UVs for every tile, and upward
		/// normals. Vertex positions and colours are left for `RebuildAll`.
		/// </summary>
		private void SetupMeshData(float texWidth, float texHeight)
		{
			if (projectorCamera != null) projectorCamera.orthographicSize = _rangeSize * 0.5f;
			int num = _rangeSize * _rangeSize;
			float offSet = _rangeSize * 0.5f;
			int num2 = num * 4;

			// The UVs span one 64-pixel cell inset by half a texel on each side. For a 1024-wide
			// texture they run from 0.5/1024 to 63/1024. The per-tile colour, not the UV, varies
			// between tiles.
			var x_flt = 0.5f / texWidth;
			var y_flt = 0.5f / texHeight;
			var dx_flt = 63.0f / texWidth;
			var dy_flt = 63.0f / texHeight;
			Vector3 normal = new Vector3(0,1,0);
			// Reallocation happens only when the tile count changes, so reloading at the same
			// range size reuses the shared buffers.
			if (_vertices == null || _vertices.Length != num2)
			{
				_vertices = new Vector3[num2];
				_normals = new Vector3[num2];
				_normal_face = new Vector3[num * 2];
				_normal_flat = new Vector3[num * 2];
				_tileIndexArrays = new Color32[num2];
				_texcoords = new Vector2[num2];
				_triangles = new int[num * 2 * 3];
			}
			_posRp = Vector3.zero;
			_pos2dWrap = Vector3.zero;
			_originRP = new Vector3(0, -_radius, 0);
			minRp = new Vector3(-offSet, 0, -offSet);
			for (int z = 0; z < _rangeSize; z++)
			{
				for (int x = 0; x < _rangeSize; x++)
				{
					// Vertex order per tile is (x,z), (x,z+1), (x+1,z+1), (x+1,z), matching the
					// corner order of `heights` in `RebuildAll`.
					int num3 = x + z * _rangeSize;
					int tris = num3 * 6;
					int vert = num3 * 4;
					int n1 = vert + 1;
					int n2 = vert + 2;
					int n3 = vert + 3;
					_triangles[tris + 0] = vert;
					_triangles[tris + 1] = n1;
					_triangles[tris + 2] = n2;
					_triangles[tris + 3] = vert;
					_triangles[tris + 4] = n2;
					_triangles[tris + 5] = n3;
					_texcoords[vert].Set(x_flt, y_flt);
					_texcoords[n1].Set(x_flt, dy_flt);
					_texcoords[n2].Set(dx_flt, dy_flt);
					_texcoords[n3].Set(dx_flt, y_flt);
					
					_normals[vert] = normal;
					_normals[n1] = normal;
					_normals[n2] = normal;
					_normals[n3] = normal;
				}
			}
			_terrainMesh.Clear();
			_terrainMesh.vertices = _vertices;
			_terrainMesh.normals = _normals;
			_terrainMesh.colors32 = _tileIndexArrays;
			_terrainMesh.uv = _texcoords;
			_terrainMesh.triangles = _triangles;
			
			if (_water != null)
			{
				_water.Setup(_rangeSize);
			}
		}

		/// <summary>
		/// Moves only the terrain node, not this transform, and notifies listeners.
		/// </summary>
		private void OnPositionChanged(Vector3 pos)
		{
			if (_terrainNode != null) _terrainNode.localPosition = pos;
			if (PositionChanged != null) PositionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Refines a raycast hit to grid units. Each of 16 sample points, 4 by 4 at quarter-tile
		/// centres inside the hit tile, is placed on the terrain, and the sample whose surface
		/// point lies closest to `pointRp` wins. If none of the samples is renderable, the wrapped
		/// `pointRp * 4` is returned instead. The y value is always 0.
		/// </summary>
		public Vector3 InversedTranslate(Vector3 pointRp, int tileX, int tileY)
		{
			Vector3 tempRp = Vector3.zero;
			Vector3 newRp = pointRp;
			Vector3 up = Vector3.up;
			float prevHeight = 0;
			float _minDistance = float.MaxValue;
			Vector3 pos2d = _grid.Wrap2d(pointRp * 4f);
			// `RaycastEx` reports tile indices within the patch, so the patch corner is added to
			// reach world tiles.
			tileX += (int)_minRP.x;
			tileY += (int)_minRP.z;
			for (int x = 0; x < 4; x++)
			{
				for (int y = 0; y < 4; y++)
				{
					// Sample positions are in grid units, with 4 per tile, offset by 0.5 toward
					// the sample's centre.
					tempRp.x = x + tileX * 4 + 0.5f;
					tempRp.z = y + tileY * 4 + 0.5f;
					tempRp = _grid.Wrap2d(tempRp);
					if (TranslatePositionExtra(tempRp, ref newRp, ref up, ref prevHeight))
					{
						float dist = (pointRp - newRp).sqrMagnitude;
						if (dist < _minDistance)
						{
							_minDistance = dist;
							pos2d = tempRp;
						}
					}
				}
			}
			pos2d.y = 0;
			return pos2d;
		}

		/// <summary>
		/// Converts grid units to tile units. For example, (400,0,800) becomes (100,0,200).
		/// </summary>
		public Vector3 Translate(Vector3 pos2d)
		{
			return pos2d * 0.25f;
		}

        /// <summary>
        /// Gives a position relative to the patch centre at the given height, without the
        /// renderability check of the ref overload. With range 50 and corner (75,0,175), grid
        /// (400,0,800) becomes tile (100,0,200), then (25,0,25) inside the patch, then (0,h,0)
        /// after centring, provided wrapping leaves it in place.
        /// </summary>
        public Vector3 TranslateLocal2(Vector3 pos2d, float height)
        {
            Vector3 pos3d = pos2d * 0.25f;
            Vector3 localPos = pos3d - _minRP;//转换到mesh坐标系。
            Vector3 localPos_w = _grid.WrapTile(localPos);//世界回绕
            localPos_w.x -= _rangeSize * 0.5f;
            localPos_w.y = height;
            localPos_w.z -= _rangeSize * 0.5f;
            return localPos_w;
        }

		/// <summary>
        /// 世界坐标 => mesh局部坐标
        /// 返回值说明是否处于视域范围内。
		/// </summary>
		/// <param name="pos2d"></param>
		/// <param name="height"></param>
		/// <param name="localPos_w"></param>
		/// <returns></returns>
		public bool TranslateLocal2(Vector3 pos2d, float height, ref Vector3 localPos_w)
		{
			if (!IsRenderable(pos2d)) return false;
			Vector3 pos3d = pos2d * 0.25f;
			Vector3 localPos = pos3d - _minRP;//转换到mesh坐标系。
			localPos_w = _grid.WrapTile(localPos);//世界回绕
			localPos_w.x -= _rangeSize * 0.5f;
			localPos_w.y = height;
			localPos_w.z -= _rangeSize * 0.5f;
			return true;
		}

        /// <summary>
        /// Same as `TranslateLocal2` but takes tile units and always returns y = 0.
        /// </summary>
        public Vector3 TranslateLocal3(Vector3 pos3d)
        {
            Vector3 localPos = pos3d - _minRP;//转换到mesh坐标系。
            Vector3 pos2d = _grid.WrapTile(localPos);//世界回绕
            pos2d.x -= _rangeSize * 0.5f;
            pos2d.y = 0;
            pos2d.z -= _rangeSize * 0.5f;
            return pos2d;
        }

		/// <summary>
		/// Per-axis distance, as measured by the grid, from a wrapped grid position to the patch
		/// centre's wrapped grid position.
		/// </summary>
		public Vector3 Distance(Vector3 from2dWrap)
		{
			return new Vector3(_grid.HorizontalDistance(from2dWrap.x, _pos2dWrap.x), 0, _grid.VerticalDistance(from2dWrap.z, _pos2dWrap.z));
		}

		/// <summary>
		/// False until `Load` has set the grid and while the patch is disabled. Both axes must lie
		/// strictly inside `_extendedRangeSize2d`.
		/// </summary>
		public bool IsRenderable(Vector3 from2dWrap)
		{
			return _isEnabled && _grid != null &&
				_grid.VerticalDistance(from2dWrap.z, _pos2dWrap.z) < _extendedRangeSize2d &&
				_grid.HorizontalDistance(from2dWrap.x, _pos2dWrap.x) < _extendedRangeSize2d;
		}


        /// <summary>
        /// 地形二维坐标转换到三维坐标（前提：二维坐标在地形内）
        /// 由顶点坐标得来的，为了性能区位置的回绕运算是定点坐标系。
        /// </summary>
        /// <param name="pos2dw"></param>
        /// <param name="position3d_out"></param>
        /// <param name="normal_out"></param>
        /// <returns></returns>
        public bool TranslatePositionQuickForce(Vector3 pos2dw, ref Vector3 position3d_out, ref Vector3 normal_out)
        {
            // Skips the renderability check. The point is lifted by the whole tile's height with
            // no sampling inside the tile. The tile is looked up from the unwrapped tile position,
            // while the surface direction uses the wrapped one.
            Vector3 pos3d_w = pos2dw * 0.25f;
            Vector3 localPos = pos3d_w - _minRP;//转换到mesh坐标系。
            Vector3 localPos_w = _grid.WrapTile(localPos);//世界回绕
            localPos_w.y = 0;
            PlanetTile tile = _grid.GetPlanetTile(pos3d_w.x, pos3d_w.z);
            Vector3 pointRp = localPos_w + _minRP;
            float height = tile.height;
            normal_out = Vector3.Normalize(pointRp - _originRP);
            // The direction times radius plus height plus the caller's extra `pos2dw.y` gives a
            // point relative to the sphere centre. Adding the transform position and then the
            // origin's y moves it into the parent's space, because the centre is (posRp.x,
            // -radius, posRp.z).
            position3d_out = normal_out * (_radius + height + pos2dw.y) + _transform.localPosition;
            position3d_out.y += _originRP.y;
            return true;
        }

        /// <summary>
        /// 地形二维坐标转换到三维坐标（前提：二维坐标在范围之内）
		/// 由顶点坐标得来的，为了性能区位置的回绕运算是定点坐标系。
        /// </summary>
        /// <param name="pos2dw"></param>
        /// <param name="position3d_out"></param>
        /// <param name="normal_out"></param>
        /// <returns></returns>
        public bool TranslatePositionQuick(Vector3 pos2dw, ref Vector3 position3d_out, ref Vector3 normal_out)
        {
            // Same result as `TranslatePositionQuickForce`, but returns false and leaves the
            // outputs untouched for points outside the renderable square.
            if (!IsRenderable(pos2dw)) return false;
			Vector3 pos3d_w = pos2dw * 0.25f;
			Vector3 localPos = pos3d_w - _minRP;//转换到mesh坐标系。
			Vector3 localPos_w = _grid.WrapTile(localPos);//世界回绕
            localPos_w.y = 0;
            PlanetTile tile = _grid.GetPlanetTile(pos3d_w.x, pos3d_w.z);
            Vector3 pointRp = localPos_w + _minRP;
            float height = tile.height;
            normal_out = Vector3.Normalize(pointRp - _originRP);
            position3d_out = normal_out * (_radius + height + pos2dw.y) + _transform.localPosition;
            position3d_out.y += _originRP.y;
            return true;
        }

        /// <summary>
        /// Places the point on the bare sphere, ignoring terrain height. Only `pos2dw.y` lifts it.
        /// </summary>
        public bool TranslatePosition(Vector3 pos2dw, ref Vector3 position_out, ref Vector3 normal_out)
        {
            if (!IsRenderable(pos2dw)) return false;
            Vector3 pos3d_w = pos2dw * 0.25f;
            Vector3 localPos = pos3d_w - _minRP;//转换到mesh坐标系。
            Vector3 localPos_w = _grid.WrapTile(localPos);//世界回绕
            Vector3 pointRp = localPos_w + _minRP;
            normal_out = Vector3.Normalize(pointRp - _originRP);
            position_out = normal_out * (_radius + pos2dw.y) + _transform.localPosition;
            position_out.y += _originRP.y;
            return true;
        }

		/// <summary>
		/// 地形二维坐标转换到三维坐标（前提：二维坐标在地形内）
		/// </summary>
		/// <param name="pos2dw"></param>
		/// <param name="position_out"></param>
		/// <param name="normal_out"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public bool TranslatePositionExtra(Vector3 pos2dw, ref Vector3 position_out, ref Vector3 normal_out, ref float height)
		{
			// The most exact placement. The height is sampled inside the wrapped tile and returned
			// through `height`, so callers can reuse it.
			if (!IsRenderable(pos2dw)) return false;
			Vector3 pos3d = pos2dw * 0.25f;
			Vector3 pos2dWrap = _grid.WrapTile(pos3d);
			Vector3 localPos = pos3d - _minRP;//转换到mesh坐标系。
			Vector3 localPos_w = _grid.WrapTile(localPos);//世界回绕
			localPos_w.y = 0;
			PlanetTile tileWrapped = _grid.GetPlanetTileWrapped((int)pos2dWrap.x, (int)pos2dWrap.z);
			Vector3 pointRp = localPos_w + _minRP;
			// The offsets passed to `GetHeight` are the fractional position inside the tile. For
			// example, a wrapped position x of 12.75 in tile 12 gives 0.75.
			height = tileWrapped.GetHeight(pos2dWrap.x - tileWrapped.x, pos2dWrap.z - tileWrapped.y);
			normal_out = Vector3.Normalize(pointRp - _originRP);
            position_out = normal_out * (_radius + height + pos2dw.y) + _transform.localPosition;
			position_out.y += _originRP.y;
			return true;
		}

		/// <summary>
		/// 位置转为四元数方向
		/// </summary>
		/// <param name="pos2dw"></param>
		/// <param name="position_out"></param>
		/// <param name="rot_out"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public bool TranslatePositionExtra(Vector3 pos2dw, ref Vector3 position_out, ref Quaternion rot_out, ref float height)
		{
			// Turns the surface normal into Euler angles, z from the x/y tilt and x from the z/y
			// tilt. A zero x or z component contributes no rotation, so a straight-up normal gives
			// identity. For the normal (0.6,0.8,0), z = -90 + 53.13 = -36.87 degrees, which
			// rotates up onto that normal.
			Vector3 normal_out = Vector3.zero;
			if (TranslatePositionExtra(pos2dw, ref position_out, ref normal_out, ref height))
			{
				float rY = 0f, rX = 0f;
				if (normal_out.x != 0)
				{
					rY = (normal_out.x > 0 ? -90f : 90f) + Mathf.Atan(normal_out.y / normal_out.x) * Mathf.Rad2Deg;
				}
				else
				{
					rY = 0f;
				}
				if (normal_out.z != 0)
				{
					rX = (normal_out.z > 0 ? 90f : -90f) - Mathf.Atan(normal_out.y / normal_out.z) * Mathf.Rad2Deg;
				}
				else
				{
					rX = 0f;
				}
				rot_out = Quaternion.Euler(rX, 0, rY);
				return true;
			}
			return false;
		}


        /// <summary>
        /// 射线求交，要求交的球为以 origin 为球心的球体
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="pointRp"></param>
        /// <returns></returns>
        public bool RaycastSphere(Ray ray, ref Vector3 pointRp)
        {
            return MathUtils.RaycastSphere(ray, _originRP, _radius, ref pointRp);
        }

		/// <summary>
		/// 射线求交，返回交点坐标信息，要求射线的原点为相对原点。
		/// </summary>
		/// <param name="ray"></param>
		/// <param name="pointRp"></param>
		/// <returns></returns>
		public bool Raycast(Ray ray, ref Vector3 pointRp)
		{
			// Brute-force test over every triangle in the patch against the current vertex buffer.
			// The result is only as fresh as the last `RebuildAll`.
			Vector3 nearRp = Vector3.zero;
			float _minDistance = float.MaxValue;

			// Vertices are stored relative to the sphere centre, so the ray is moved into that
			// frame first. The hit is moved back by `_originRP` at the end.
			ray.origin -= new Vector3(_transform.localPosition.x, -_radius, _transform.localPosition.z);

			for (int x = 0; x < _rangeSize; x++)
				for (int y = 0; y < _rangeSize; y++)
				{
					if (GetIntersection(x, y, ray, ref pointRp))
					{
						float sqrMag = (pointRp - ray.origin).sqrMagnitude;
						if (sqrMag < _minDistance)
						{
							_minDistance = sqrMag;
							// Kept separately because each call to `GetIntersection` overwrites
							// `pointRp`, even on a miss.
							nearRp = pointRp;
						}
					}
				}

			if (_minDistance != float.MaxValue)
			{
				pointRp = nearRp + _originRP;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Like `Raycast`, but also reports the winning tile's indices within the patch. These are
		/// not world tile numbers, and `InversedTranslate` adds the patch corner to them. The tile
		/// indices are left unchanged on a miss.
		/// </summary>
		public bool RaycastEx(Ray ray, ref Vector3 pointRp, ref int tileX, ref int tileY)
		{
			Vector3 nearRp = Vector3.zero;
			float _minDistance = float.MaxValue;
			ray.origin -= new Vector3(_transform.localPosition.x, -_radius, _transform.localPosition.z);
			for (int x = 0; x < _rangeSize; x++)
				for (int y = 0; y < _rangeSize; y++)
				{
					if (GetIntersection(x, y, ray, ref pointRp))
					{
						float sqrMag = (pointRp - ray.origin).sqrMagnitude;
						if (sqrMag < _minDistance)
						{
							_minDistance = sqrMag;
							nearRp = pointRp;

							tileX = x;
							tileY = y;
						}
					}
				}
			if (_minDistance != float.MaxValue)
			{
				pointRp = nearRp + _originRP;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tests the tile's two triangles, (0,1,2) and then (0,2,3), in order. A triangle is
		/// considered only when the ray hits its front face (a negative dot with the face normal).
		/// The ray is intersected with the triangle's plane, and the point counts as inside when
		/// the three edge cross products point the same way. Face normals are cached in
		/// `_normal_face` as a side effect.
		/// </summary>
		private bool GetIntersection(int x, int y, Ray ray, ref Vector3 pointRp)
		{
			int num = x + y * _rangeSize;
			int num3 = num * 2;
			int num4 = num * 4;
			int num5 = num4 + 1;
			int num6 = num4 + 2;
			int num7 = num4 + 3;
			
			_normal_face[num3] = Vector3.Cross(_vertices[num5] - _vertices[num4], _vertices[num6] - _vertices[num4]);
			Vector3 normal = Vector3.Normalize(_normal_face[num3]);
			float dot_niu = Vector3.Dot(normal, ray.direction);
			if (dot_niu < 0f)
			{
				Vector3 v0 = _vertices[num4];
				Vector3 v1 = _vertices[num4 + 1];
				Vector3 v2 = _vertices[num4 + 2];
				float dot_part = Vector3.Dot(v0, normal);
				// Plane distance along the ray: t = (n·v0 - n·origin) / (n·dir). The divisor is
				// negative here, so it is never zero.
				float t = -(Vector3.Dot(normal, ray.origin) - dot_part) / dot_niu;
				pointRp = ray.origin + ray.direction * t;
				Vector3 Pa = v0 - pointRp;
				Vector3 Pb = v1 - pointRp;
				Vector3 Pc = v2 - pointRp;
				Vector3 y1 = Vector3.Cross(Pa, Pb);
				Vector3 y2 = Vector3.Cross(Pb, Pc);
				// The first pair needs a strictly positive product and the third pair accepts
				// zero, so points on the last edge still count as inside.
				if (Vector3.Dot(y1, y2) > 0f)
				{
					Vector3 y3 = Vector3.Cross(Pc, Pa);
					if (Vector3.Dot(y1, y3) >= 0f)
					{
						return true;
					}
				}
			}
			_normal_face[num3 + 1] = Vector3.Cross(_vertices[num6] - _vertices[num4], _vertices[num7] - _vertices[num4]);
			Vector3 normal2 = Vector3.Normalize(_normal_face[num3 + 1]);
			float dot_niu2 = Vector3.Dot(normal2, ray.direction);
			if (dot_niu2 < 0f)
			{
				Vector3 v0 = _vertices[num4];
				Vector3 v1 = _vertices[num4 + 2];
				Vector3 v2 = _vertices[num4 + 3];

				float dot_part = Vector3.Dot(v0, normal2);
				float t = -(Vector3.Dot(normal2, ray.origin) - dot_part) / dot_niu2;
				pointRp = ray.origin + ray.direction * t;
				Vector3 Pa = v0 - pointRp;
				Vector3 Pb = v1 - pointRp;
				Vector3 Pc = v2 - pointRp;
				Vector3 y1 = Vector3.Cross(Pa, Pb);
				Vector3 y2 = Vector3.Cross(Pb, Pc);
				if (Vector3.Dot(y1, y2) > 0f)
				{
					Vector3 y3 = Vector3.Cross(Pc, Pa);
					if (Vector3.Dot(y1, y3) >= 0f)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Smooths normals at interior grid corners only. Each corner's normal is the unnormalised
		/// sum of the six flat-frame face normals that touch it. That sum is written to the four
		/// separate vertices that sit at that corner, one in each tile around it. Corners on the
		/// patch border keep the upward normals from `SetupMeshData`.
		/// </summary>
		private void RecalculateNormals()
		{
            int _neighborA = 0;
			int _neighborA2 = 1;
            int _neighborB = 2;
			int _neighborB2 = 3;
			int yDir = -1;
			int xDir = 1;
			for (int yy = 1; yy < _rangeSize - 1; yy++)
				for (int xx = 1; xx < _rangeSize - 1; xx++)
				{
					int i = xx + yy * _rangeSize;
					int vert = i * 2;
					int prevRow = ((xx - xDir) + ((yy - yDir) * _rangeSize)) * 2;
					int prevTris2 = prevRow + 1;
					int currRow = (xx + ((yy - yDir) * _rangeSize)) * 2;
					int currTris2 = currRow + 1;
					int prevColumn = ((xx - xDir) + (yy * _rangeSize)) * 2;
					int prevColumnTris2 = prevColumn + 1;
					// The six faces are the second triangle of tile (xx-1, yy+1), both triangles
					// of (xx, yy+1), the first triangle of (xx, yy), and both triangles of (xx-1,
					// yy). These are exactly the triangles that include corner (xx, yy+1).
					Vector3 vector = _normal_flat[prevTris2] + _normal_flat[currRow] + _normal_flat[currTris2] + _normal_flat[vert] + _normal_flat[prevColumn] + _normal_flat[prevColumnTris2];
					_normals[(xx + yy * _rangeSize) * 4 + _neighborA2] = vector;
					_normals[((xx - xDir) + ((yy - yDir) * _rangeSize)) * 4 + _neighborB2] = vector;
					_normals[(xx + ((yy - yDir) * _rangeSize)) * 4 + _neighborA] = vector;
					_normals[((xx - xDir) + (yy * _rangeSize)) * 4 + _neighborB] = vector;
				}
			_terrainMesh.normals = _normals;
		}

		public void NotifyRebuildAll()
		{
			_needRebuildAll = true;
		}

		/// <summary>
		/// Regenerates every vertex position and colour from the grid tiles under the patch, then
		/// recomputes normals and bounds. The water branch also feeds the water mesh. The flag is
		/// cleared before the work, and `Refreshed` fires even when the patch is disabled and
		/// nothing was rebuilt.
		/// </summary>
		private void RebuildAll()
		{
			if (_grid == null) return;
			// Truncation toward zero means a corner of 75.5 starts at tile 75.
			int minX = (int)_minRP.x;
			int minZ = (int)_minRP.z;
			_needRebuildAll = false;
			if (_isEnabled)
			{
				Vector3 V0, V1, V2, V3;
				// Two copies of the tile loop, one with water calls and one without, so the water
				// check happens once rather than per tile.
				if (_waterEnabled && _water != null && _water.enabled)
				{
					_water.Begin();
					for (int y = 0; y < _rangeSize; y++)
					{
						for (int x = 0; x < _rangeSize; x++)
						{
							int worldX = minX + x;
							int worldZ = minZ + y;
							PlanetTile tile = _grid.GetPlanetTile(worldX, worldZ);
							float[] heights = tile.heights;
                            Color32 tileIndexArray = _ConvertTileIndexArray(tile.tileIndexArray);

							int index = x + y * _rangeSize;
							int tris2 = index * 2;
							int vert = index * 4;
							int vert1 = vert + 1;
							int vert2 = vert + 2;
							int vert3 = vert + 3;
                            // Each corner is projected onto the sphere by taking its direction
                            // from the centre and scaling it by radius plus that corner's height.
                            // The result is a curved surface, not a flat grid.
                            V0 = Vector3.Normalize(new Vector3(worldX, 0, worldZ) - _originRP);
                            V1 = Vector3.Normalize(new Vector3(worldX, 0, worldZ + _tileSize) - _originRP);
                            V2 = Vector3.Normalize(new Vector3(worldX + _tileSize, 0, worldZ + _tileSize) - _originRP);
                            V3 = Vector3.Normalize(new Vector3(worldX + _tileSize, 0, worldZ) - _originRP);

							_vertices[vert] = V0 * (_radius + heights[0]);
							_tileIndexArrays[vert] = tileIndexArray;
							_vertices[vert1] = V1 * (_radius + heights[1]);
							_tileIndexArrays[vert1] = tileIndexArray;
							_vertices[vert2] = V2 * (_radius + heights[2]);
							_tileIndexArrays[vert2] = tileIndexArray;
							_vertices[vert3] = V3 * (_radius + heights[3]);
							_tileIndexArrays[vert3] = tileIndexArray;


                            // Face normals are computed as if the terrain were flat, in the
                            // centre's x/z frame. A level tile gives (0,1,0) for both triangles.
                            Vector3 vert00 = new Vector3(worldX - _originRP.x, heights[0], worldZ - _originRP.z);
                            Vector3 vert01 = new Vector3(worldX - _originRP.x, heights[1], worldZ - _originRP.z + _tileSize);
                            Vector3 vert11 = new Vector3(worldX - _originRP.x + _tileSize, heights[2], worldZ - _originRP.z + _tileSize);
                            Vector3 vert10 = new Vector3(worldX - _originRP.x + _tileSize, heights[3], worldZ - _originRP.z);
                            _normal_flat[tris2] = Vector3.Cross(vert01 - vert00, vert11 - vert00);
                            _normal_flat[tris2 + 1] = Vector3.Cross(vert11 - vert00, vert10 - vert00);

							// Water gets one vertex per tile, at the tile's first corner, raised
							// by the tile's water height.
							_water.SetVertex(index, V0 * (_radius + tile.waterHeight), tile.GetWaterColor32());
						}
					}
					_terrainMesh.vertices = _vertices;
					_terrainMesh.colors32 = _tileIndexArrays;
					// Must follow the vertex loop, because it reads the `_normal_flat` values
					// written there.
					RecalculateNormals();
					_terrainMesh.RecalculateBounds();
					// The water is finished with the terrain's freshly recalculated bounds, so
					// `RecalculateBounds` has to come first.
					_water.End(_terrainMesh.bounds);
				}
				else
				{
					for (int y = 0; y < _rangeSize; y++)
					{
						for (int x = 0; x < _rangeSize; x++)
						{
							int worldX = minX + x;
							int worldZ = minZ + y;
							PlanetTile tile = _grid.GetPlanetTile(worldX, worldZ);
							float[] heights = tile.heights;
                            Color32 tileIndexArray = _ConvertTileIndexArray(tile.tileIndexArray);

							int index = x + y * _rangeSize;
							int tris2 = index * 2;
							int vert = index * 4;
							int vert1 = vert + 1;
							int vert2 = vert + 2;
							int vert3 = vert + 3;
							V0 = Vector3.Normalize(new Vector3(worldX, 0, worldZ) - _originRP);
                            V1 = Vector3.Normalize(new Vector3(worldX, 0, worldZ + _tileSize) - _originRP);
                            V2 = Vector3.Normalize(new Vector3(worldX + _tileSize, 0, worldZ + _tileSize) - _originRP);
                            V3 = Vector3.Normalize(new Vector3(worldX + _tileSize, 0, worldZ) - _originRP);

							_vertices[vert] = V0 * (_radius + heights[0]);
							_tileIndexArrays[vert] = tileIndexArray;
							_vertices[vert1] = V1 * (_radius + heights[1]);
							_tileIndexArrays[vert1] = tileIndexArray;
							_vertices[vert2] = V2 * (_radius + heights[2]);
							_tileIndexArrays[vert2] = tileIndexArray;
							_vertices[vert3] = V3 * (_radius + heights[3]);
							_tileIndexArrays[vert3] = tileIndexArray;

                            Vector3 vert00 = new Vector3(worldX - _originRP.x, heights[0], worldZ - _originRP.z);
                            Vector3 vert01 = new Vector3(worldX - _originRP.x, heights[1], worldZ - _originRP.z + _tileSize);
                            Vector3 vert11 = new Vector3(worldX - _originRP.x + _tileSize, heights[2], worldZ - _originRP.z + _tileSize);
                            Vector3 vert10 = new Vector3(worldX - _originRP.x + _tileSize, heights[3], worldZ - _originRP.z);
                            _normal_flat[tris2] = Vector3.Cross(vert01 - vert00, vert11 - vert00);
                            _normal_flat[tris2 + 1] = Vector3.Cross(vert11 - vert00, vert10 - vert00);
						}
					}
					_terrainMesh.vertices = _vertices;
					_terrainMesh.colors32 = _tileIndexArrays;
					RecalculateNormals();
					_terrainMesh.RecalculateBounds();
				}
			}
			if(Refreshed != null) Refreshed(this, EventArgs.Empty);
		}

		public void OnPerformanceTunning(EPerformanceLevel level)
		{

		}
	}
}
