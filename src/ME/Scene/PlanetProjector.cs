/*
 * Renders a grid mesh that copies a PlanetRepresent's vertices and triangles, with texture
 * coordinates laid out per cell, and drives an orthographic camera sized to the represent's range.
 * Initialize must come first: Awake disables the component, and OnEnable switches it off again
 * while no represent is set. Once enabled, it listens to Refreshed to rebuild UVs and vertices,
 * and to PositionChanged to follow the terrain node.
 */
using UnityEngine;
using System;

namespace ME.Scene
{
    public class PlanetProjector : MonoBehaviour
    {
        public Material material;
        public Camera theCamera;           //  正交相机

        Renderer _renderer;
        PlanetRepresent _represent;
        Transform _transform;
        Mesh _mesh;
        Vector2[] _uv;

        void Awake()
        {
            // Stays disabled until Initialize enables it.
            this.enabled = false;
        }

        public void Initialize(PlanetRepresent repr)
        {
            _represent = repr;
            if (_represent != null)
            {
                _transform = transform;
                // The mesh, filter and renderer are created once; later Initialize calls reuse
                // them.
                if (_mesh == null)
                {
                    _mesh = new Mesh();
                    _mesh.name = "grid";
                    _mesh.MarkDynamic();
                    MeshFilter mf = gameObject.AddComponent<MeshFilter>();
                    mf.mesh = _mesh;
                    _renderer = gameObject.AddComponent<MeshRenderer>();
                    _renderer.sharedMaterial = material;
                }
                // The UV array is reallocated only when the vertex count changes.
                if (_uv == null || _uv.Length != _represent.vertices.Length)
                {
                    _uv = new Vector2[_represent.vertices.Length];
                }
                RebuildTexcoords();
                // Clearing first keeps old triangle indices from pointing past a shorter vertex
                // array, and the triangles are assigned only after the vertices.
                _mesh.Clear();
                _mesh.vertices = _represent.vertices;
                _mesh.bounds = _represent.bounds;
                _mesh.triangles = _represent.triangles;
                _mesh.uv = _uv;
                this.enabled = true;
            }
        }

        void OnEnable()
        {
            if(_represent == null)
            {
                this.enabled = false;
                return;
            }
            if(theCamera != null)
            {
                theCamera.enabled = true;
                // orthographicSize is half the view height, so the camera spans rangeSize units; a
                // range of 32 gives 16.
                theCamera.orthographicSize = _represent.rangeSize * 0.5f;
            }
            if(_renderer != null) {
                _renderer.enabled = true;
            }
            _represent.Refreshed += this.represent_Refreshed;
            _represent.PositionChanged += this.represent_TerrainPositionChanged;
            // Places the projector at once, rather than waiting for the first PositionChanged.
            this.represent_TerrainPositionChanged(_represent, EventArgs.Empty);
            try
            {
                // Refreshes only when the represent is initialized and doesn't need a full
                // rebuild; any exception is logged, so enabling continues.
                if(_represent.initialized && !_represent.needRebuildAll) this.represent_Refreshed(_represent, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                GameLog.Fatal(ELogCat.Scene, "UNEXPECTED ERROR %s", ex);
            }
        }

        void OnDisable()
        {
            if(theCamera != null)
            {
                theCamera.enabled = false;
            }
            if(_renderer != null)
            {
                _renderer.enabled = false;
            }
            if(_represent != null)
            {
                _represent.PositionChanged -= this.represent_TerrainPositionChanged;
                _represent.Refreshed -= this.represent_Refreshed;
            }
        }

        void OnDestroy()
        {
            if (_mesh != null)
            {
                // A mesh created with new is not owned by any asset, so it is destroyed here.
                Destroy(_mesh);
                _mesh = null;
            }
        }

        /// <summary>
        /// Writes four UVs per cell, with cell (i, j) at quad index i + j·rangeSize and corners in
        /// the order (i, j), (i, j+1), (i+1, j+1), (i+1, j). The vertex array must hold at least
        /// 4·rangeSize² entries in that same order.
        /// </summary>
        void RebuildTexcoords()
        {
            // 移动量
            Vector3 minp = _represent.minRp;
            int x = (int)minp.x;
            int z = (int)minp.z;
            int rangeSize = _represent.rangeSize;
            float uw = 1.0f / rangeSize;
            float uh = 1.0f / rangeSize;
            // Shifts every UV back by the fractional part of minRp, scaled to the range. For
            // minRp.x = 10.25 and rangeSize 32, x is 10 and uv_diff.x is -0.25/32, so cell 0 spans
            // about -0.0078 to 0.0234.
            Vector2 uv_diff = new Vector2((minp.x - x) * -uw, (minp.z - z) * -uh);
            for (int j = 0; j < rangeSize; ++j)
            {
                for (int i = 0; i < rangeSize; ++i)
                {
                    int index = i + j * rangeSize;
                    int index4 = index * 4;
                    int index41 = index4 + 1;
                    int index42 = index4 + 2;
                    int index43 = index4 + 3;
                    // 位置
                    {
                        _uv[index4].x = ((i) * uw + uv_diff.x); _uv[index4].y = ((j) * uh + uv_diff.y);
                        _uv[index41].x = ((i) * uw + uv_diff.x); _uv[index41].y = ((j + 1) * uh + uv_diff.y);
                        _uv[index42].x = ((i + 1) * uw + uv_diff.x); _uv[index42].y = ((j + 1) * uh + uv_diff.y);
                        _uv[index43].x = ((i + 1) * uw + uv_diff.x); _uv[index43].y = ((j) * uh + uv_diff.y);
                    }
                }
            }
        }

        private void represent_TerrainPositionChanged(object sender, EventArgs e)
        {
            // Follows the terrain node, lifted 0.01 so the grid draws above the ground.
            _transform.localPosition = _represent.terrainNode.localPosition + new Vector3(0, 0.01f, 0);
        }

        void represent_Refreshed(object sender, System.EventArgs e)
        {
            // A refresh keeps the triangles set by Initialize and reuses _uv unchanged, which
            // assumes the vertex count hasn't changed since then.
            RebuildTexcoords();
            _mesh.vertices = _represent.vertices;
            _mesh.bounds = _represent.bounds;
            _mesh.uv = _uv;
        }
    }
}
