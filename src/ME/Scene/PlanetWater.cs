/*
 * Renders water from one mesh shared by every PlanetWater, kept in static fields with its vertex,
 * color, UV and triangle arrays. Awake creates that mesh once and gives each object its own filter
 * and renderer using waterMaterial. Setup sizes the arrays for a grid and writes its triangles and
 * UVs. Callers then fill vertices with SetVertex and commit them with End.
 */
using UnityEngine;

namespace ME.Scene {

	public class PlanetWater : MonoBehaviour {

		public Material waterMaterial;
		public float mesh_offset;
		public Color shallowColor = Color.white;
		public Color deepColor = Color.blue;

		private Renderer _renderer;

		/// <summary>
		/// Static, so all instances draw the same mesh; OnApplicationQuit destroys it.
		/// </summary>
		private static Mesh _mesh;
		private static Vector3[] _vertices;
		private static Color32[] _colors;
		private static Vector2[] _texcoords;
		private static int[] _triangles;

		private void Awake () {
			if (_mesh == null) {
				_mesh = new Mesh ();
				_mesh.name = "dyn_water";
				_mesh.MarkDynamic ();
			}
			if (_renderer == null) {
				GameObject go = gameObject;
				go.AddComponent<MeshFilter> ().mesh = _mesh;
				_renderer = go.AddComponent<MeshRenderer> ();
				_renderer.sharedMaterial = waterMaterial;
			}
		}

		private void OnEnable () {
			if (_renderer != null) {
				_renderer.enabled = true;
			}
		}

		private void OnDisable () {
			if (_renderer != null) {
				_renderer.enabled = false;
			}
		}

		private void OnApplicationQuit () {
			if (_mesh != null) {
				Destroy (_mesh);
				_mesh = null;
			}
		}

		public void Begin () {
		}

		public void SetVertex (int index, Vector3 pos, Color32 color) {
			// Every vertex is lifted by mesh_offset; index must fall within the arrays sized by
			// Setup.
			pos.y += mesh_offset;
			_vertices[index] = pos;
			_colors[index] = color;
		}

		/// <summary>
		/// Positions and colors are uploaded on each call, and the caller's bounds are used instead
		/// of recalculated ones.
		/// </summary>
		public void End (Bounds bounds) {
			_mesh.vertices = _vertices;
			_mesh.colors32 = _colors;
			_mesh.bounds = bounds;
		}

		/// <summary>
		/// A grid with rangeSize cells per side has rangeSize+1 vertices per side. For example,
		/// rangeSize 4 gives 25 vertices, 16 cells and 96 triangle indices at two triangles per
		/// cell. The arrays are reallocated only when the vertex count changes, and step makes UVs
		/// run in 1/rangeSize increments.
		/// </summary>
		public void Setup (int rangeSize) {
			int side = rangeSize + 1;
			int cellCount = rangeSize * rangeSize;
			int vertexCount = side * side;
			float step = 1f / rangeSize;
			if (_vertices == null || _vertices.Length != vertexCount) {
				_vertices = new Vector3[vertexCount];
				_colors = new Color32[vertexCount];
				_texcoords = new Vector2[vertexCount];
				_triangles = new int[cellCount * 2 * 3];
			}
			for (int y = 0; y < rangeSize - 1; y++) {
				for (int x = 0; x < rangeSize - 1; x++) {
					int cell = x + y * rangeSize;
					int t = cell * 6;
					int v00 = x + y * rangeSize;
					int v10 = x + 1 + y * rangeSize;
					int v01 = x + (y + 1) * rangeSize;
					int v11 = x + 1 + (y + 1) * rangeSize;
					_triangles[t] = v00;
					_triangles[t + 1] = v01;
					_triangles[t + 2] = v11;
					_triangles[t + 3] = v00;
					_triangles[t + 4] = v11;
					_triangles[t + 5] = v10;
					float u = x * step;
					float v = y * step;
					_texcoords[v00].Set (u, v);
					_texcoords[v01].Set (u, v + step);
					_texcoords[v11].Set (u + step, v + step);
					_texcoords[v10].Set (u + step, v);
				}
			}
			// Clearing first drops the old triangles, so a vertex array of a new size is not
			// checked against indices from before.
			_mesh.Clear ();
			_mesh.vertices = _vertices;
			_mesh.uv = _texcoords;
			_mesh.triangles = _triangles;
		}

	}

}
