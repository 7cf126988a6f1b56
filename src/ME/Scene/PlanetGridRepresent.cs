/*
 * Draws a debug overlay on the planet terrain with immediate-mode GL after the 3D camera renders:
 * tile outlines, optional face normals, and per-cell quads coloured by block state, path layer and
 * zone. Setting gridEnabled to true registers the component as a post-render callback on the
 * camera's render service, and DoRender then applies the terrain node's transform and draws lines,
 * then quads. OnEnable caches the scene's represent and grid, and the represent's Refreshed event
 * moves the terrain decals. Each frame Update raycasts the pointer onto a tile and reads the debug
 * keys. Each terrain tile is split into a 4x4 block of wrapped grid cells.
 */
using System;
using UnityEngine;

using ME.Entity;
using ME.Utils;
using ME.UI;
using ME.Media.Fx.Render;


namespace ME.Scene {
	public class PlanetGridRepresent : MonoBehaviour, IRenderable {

		public string[] layerNames;
		public Color32[] layerColors;
		/// <summary>
		/// Faded copies of layerColors at matching indexes, filled by UpdateLayerColor and used for
		/// every layer other than visibleLayerId.
		/// </summary>
		public Color32[] layerColorsFade;
		public bool isBlockVisible;
		public bool isLayerVisible;
		public bool isZoneVisible;

		private Camera _regCamera;
		private bool _gridEnabled;

		private PlanetScene _scene;
		private PlanetRepresent _represent;
		private PlanetGrid _grid;

		private Material _lineMaterial;
		private Material _quadMaterial;

		/// <summary>
		/// Whether soldier view-range hints are currently shown; flipped by _ToggleViewRange.
		/// </summary>
		private bool _view_range = false;

		/// <summary>
		/// Lifts the whole overlay 0.05 above the terrain node so lines and quads sit on top of the
		/// surface.
		/// </summary>
		private Vector3 _offset = new Vector3(0, 0.05f, 0);
		public float layerOffset = 0.02f;
		/// <summary>
		/// With the default -1, any cell whose layerId is 0 or more and is not visibleLayerId gets
		/// invalidLayerColor.
		/// </summary>
		public int layerCount = -1;
		/// <summary>
		/// A value of 0 or more forces layer quads to be drawn even while isLayerVisible is false.
		/// </summary>
		public int visibleLayerId = -1;

		public Transform terrainDecals;

		public bool showTileGrid = false;
		public ENormalMode normalMode = ENormalMode.None;


		public Color tileColor = new Color(0, 1, 0, .5f);
		public Color blockColor = new Color(1, 0, 0, .4686f);
		public Color extensionColor = new Color(1, 0, 1, .4372f);
		public Color crowdColor = new Color(1, 1, 0, .40579998f);
		public Color userBlockColor = new Color(1, 0, 0, .37440002f);
		public Color invalidLayerColor = new Color(1, 0, 0, .25f);

		
		/// <summary>
		/// The setter acts only on a change, so the camera callback is added or removed at most
		/// once per transition.
		/// </summary>
		public bool gridEnabled {
			get {
				return _gridEnabled;
			} 
			set {
				if (_gridEnabled != value) {
					_gridEnabled = value;
					if (value) {
						OnEnableGrid();
					} else {
						OnDisableGrid();
					}
				}
			}
		}

		private void represent_Refreshed(object sender, EventArgs e) {
			Vector3 minPos = _represent.minRp;
			if (this.terrainDecals != null) {
				// Shifts the decals by the fractional part of minRp and 10 units down; for example
				// minPos.x = 3.25 gives 3.25 - 4 = -0.75, negated to 0.75, while a whole-number
				// minPos gives 0.
				this.terrainDecals.position = -new Vector3((minPos.x - Mathf.Ceil(minPos.x)), 10, (minPos.z - Mathf.Ceil(minPos.z)));
			}
		}

		private void OnEnableGrid() {
			// The camera is kept so that OnDisableGrid removes the callback from the same camera
			// it was added to, even if cam3d changes later.
			_regCamera = GameInstance.cam3d;
			if (_regCamera != null) {
				RenderService.Get(_regCamera).AddPostRender(this);
			}
		}

		private void OnDisableGrid() {
			if (_regCamera != null) {
				RenderService.Get(_regCamera).RemovePostRender(this);
				_regCamera = null;
			}
		}

		private void Awake() {
			// Two separate material instances from one shader; both are destroyed in OnDestroy.
			_lineMaterial = new Material(Shader.Find("ME/Scene/Vertex Color Blend"));
			_quadMaterial = new Material(Shader.Find("ME/Scene/Vertex Color Blend"));
		}

		private void OnDestroy() {
			DestroyImmediate(_lineMaterial);
			DestroyImmediate(_quadMaterial);
		}

		private void OnEnable() {
			if (_scene == null) {
				_scene = this.GetComponentInParent<PlanetScene>();
			}
			if (_scene != null) {
				_represent = _scene.represent;
				_grid = _scene.grid;

				// The handler is subscribed only when both the represent and the grid were found.
				if (_represent != null && _grid != null) {
					_represent.Refreshed += represent_Refreshed;
				}
			}
		}

		private void OnDisable() {
			if (_represent != null) {
				_represent.Refreshed -= represent_Refreshed;
			}
		}

		public void UpdateLayerColor(int index, Color32 color) {
			layerColors[index] = color;
			// The subtraction is done in int before clamping, so a low alpha cannot wrap around:
			// 255 becomes 179, and 80 becomes 4, which is clamped up to 30.
			color.a = (byte)Mathf.Clamp(color.a - 76, 30, 255);
			layerColorsFade[index] = color;
		}

		void Update() {
            var controller = GameStory.GetController();
            if (controller != null && !EventFallback.touchFrozen) {
                var cam = controller.theCamera;
                Ray ray;
                var worldPoint = Vector3.zero;
                // The pointer is valid only if both the screen ray and the terrain raycast
                // succeed; DrawQuads uses the tile coordinates as indexes into the represent's
                // local tile range.
                _isPointerValid = cam.GetScreenPointRay(out ray)
                                 && _represent.RaycastEx(ray, ref worldPoint, ref _tilePointerX, ref _tilePointerY);
                //----------------------- For debug ------------------------------
                if (Input.GetKeyUp(KeyCode.G)) {
                    // Each overlay key also turns gridEnabled on, because nothing is drawn until
                    // the post-render callback is registered.
                    gridEnabled = true;
				    showTileGrid = !showTileGrid;
			    }
			    else if (Input.GetKeyUp(KeyCode.W)) {
				    _represent.isWaterEnabled = !_represent.isWaterEnabled;
			    }
			    else if (Input.GetKeyUp(KeyCode.P)) {
				    gridEnabled = true;
				    isBlockVisible = !isBlockVisible;
			    }
			    else if (Input.GetKeyUp(KeyCode.L)) {
				    gridEnabled = true;
				    isLayerVisible = !isLayerVisible;
			    }
			    else if (Input.GetKeyUp(KeyCode.O)) {
				    gridEnabled = true;
				    isZoneVisible = !isZoneVisible;
			    }
			    else if (Input.GetKeyUp(KeyCode.T)) {
				    normalMode = normalMode == ENormalMode.None ? ENormalMode.Triangle : ENormalMode.None;
			    }
			    else if (Input.GetKey(KeyCode.R)) {
				    // R is read with GetKey, so this toggles on every frame the key is held.
				    _ToggleViewRange();
			    }
            }

		}

		/// <summary>
		/// Showing calls ShowStaticRangeHint for each soldier's position and view; hiding clears
		/// the scene's static fx pool.
		/// </summary>
		private void _ToggleViewRange() {
			if (_view_range) {
				_view_range = false;
				_scene._ClearStaticFxPool();
			} else {
				_view_range = true;
				_scene.ForEachSoldier_unsafe(so => {
					_scene.ShowStaticRangeHint(so.position2d, so.view, 1000);
				});
			}
		}

		#region Render
		/// <summary>
		/// Runs as the camera's post-render callback. Because the terrain node's transform is
		/// applied first, all vertices are used in terrain-local space. Lines and quads each set
		/// their own material pass.
		/// </summary>
		public void DoRender() {
			if (_lineMaterial != null && _quadMaterial != null && _represent != null 
				&& _represent.initialized) {
				GL.PushMatrix();
				GL.MultMatrix(Matrix4x4.TRS(_represent.terrainNode.position + _offset,
					_represent.terrainNode.rotation, _represent.terrainNode.localScale));

				_lineMaterial.SetPass(0);
				DrawLines();

				_quadMaterial.SetPass(0);
				DrawQuads();
				GL.PopMatrix();
			}
		}

		/// <summary>
		/// The represent stores four vertices per tile at (ix + iz * rangeSize) * 4; for example,
		/// with rangeSize 8, tile (2, 1) starts at vertex 40.
		/// </summary>
		private void DrawLines() {
			if (!showTileGrid && normalMode != ENormalMode.Triangle) {
				return;
			}

			Vector3 minPos = _represent.minRp;

			int rangeSize = _represent.rangeSize;
			Vector3[] vertices = _represent.vertices;
			int[] triangles = _represent.triangles;

			int x = (int)minPos.x;
			int z = (int)minPos.z;

			GL.Begin(GL.LINES);
			GL.Color(this.tileColor);
			for (int ix = 0; ix < rangeSize; ++ix) {
				for (int iz = 0; iz < rangeSize; ++iz) {
					int xz = ix + iz * rangeSize;
					int offset = xz * 4;
					Vector3 a = vertices[offset];
					Vector3 b = vertices[offset + 1];
					Vector3 d = vertices[offset + 3];
					// Only edges a-b and d-a are drawn for each tile; the neighbouring tiles draw
					// the other two edges.
					if (showTileGrid) {
						int xw = 0;
						int wz = 0;
						_grid.WrapTile(x + ix, z + iz, out xw, out wz);
						// A wrapped x of 0 marks the wrap seam, so the a-b edge is red; a wrapped
						// z of 0 makes the d-a edge red instead.
						if (xw == 0) {
							GL.Color(Color.red);
							GL.Vertex(a);
							GL.Vertex(b);
							GL.Color(this.tileColor);
							GL.Vertex(d);
							GL.Vertex(a);
						}
						else if (wz == 0) {
							GL.Vertex(a);
							GL.Vertex(b);
							GL.Color(Color.red);
							GL.Vertex(d);
							GL.Vertex(a);
							GL.Color(this.tileColor);
						}
						else {
							GL.Vertex(a);
							GL.Vertex(b);
							GL.Vertex(d);
							GL.Vertex(a);
						}
					}

					switch (normalMode) {
						case ENormalMode.Triangle:
							// Each tile has six triangle indices (two triangles) but only two face
							// normals, so the same tile index is scaled by 6 and then by 2. A
							// unit-length segment is drawn from each triangle's centroid along its
							// normal.
							int offsetTri = (ix + iz * rangeSize) * 6;
							Vector3 t1a = vertices[triangles[offsetTri]];
							Vector3 t1b = vertices[triangles[offsetTri + 1]];
							Vector3 t1d = vertices[triangles[offsetTri + 2]];
							Vector3 c1 = (t1a + t1b + t1d) / 3;

							Vector3 t2a = vertices[triangles[offsetTri + 3]];
							Vector3 t2b = vertices[triangles[offsetTri + 4]];
							Vector3 t2d = vertices[triangles[offsetTri + 5]];
							Vector3 c2 = (t2a + t2b + t2d) / 3;

							offsetTri = (ix + iz * rangeSize) * 2;
							GL.Vertex(c1);
							GL.Vertex(c1 + _represent.faceNormals[offsetTri].normalized);
							GL.Vertex(c2);
							GL.Vertex(c2 + _represent.faceNormals[offsetTri + 1].normalized);
							break;
					}

				}
			}
			GL.End();
		}

		public void DrawQuads() {
			PlanetGrid grid = _scene.grid;
			if (grid == null) {
				return;
			}

			int gridSize = _represent.rangeSize;
			Vector3[] gridVertices = _represent.vertices;

			int x = (int)_represent.minRp.x;
			int z = (int)_represent.minRp.z;

			GL.Begin(GL.QUADS);

			// Highlights the tile under the pointer as a single quad, drawn before the cell quads.
			if (_isPointerValid && showTileGrid) {
				int xw = _tilePointerX;
				int wz = _tilePointerY;
				int stride = gridSize;
				int xzs = xw + wz * stride;
				int offset = xzs * 4;
				Vector3 a = gridVertices[offset];
				Vector3 b = gridVertices[offset + 1];
				Vector3 c = gridVertices[offset + 2];
				Vector3 d = gridVertices[offset + 3];
				GL.Vertex(a);
				GL.Vertex(b);
				GL.Vertex(c);
				GL.Vertex(d);
			}

			GL.Color(Color.green);
			for (int ix = 0; ix < gridSize; ++ix) {
				for (int iz = 0; iz < gridSize; ++iz) {
					int xz = ix + iz * gridSize;
					int offset = xz * 4;
					Vector3 v1 = gridVertices[offset];
					Vector3 v2 = gridVertices[offset + 1];
					Vector3 v3 = gridVertices[offset + 2];
					Vector3 v4 = gridVertices[offset + 3];

					// Quarter steps along opposite edges (t1, t2 and t3, t4) give edge points
					// u1..u12; stepping between u7..u9 and u10..u12 gives the inner lattice
					// w1..w9, so the tile becomes 16 sub-quads.
					Vector3 p_off = new Vector3(0, 0.05f, 0);
					Vector3 p1 = v1 + p_off;
					Vector3 p2 = v2 + p_off;
					Vector3 p3 = v3 + p_off;
					Vector3 p4 = v4 + p_off;

					Vector3 t1 = (p2 - p1) / 4f;
					Vector3 t2 = (p3 - p4) / 4f;
					Vector3 t3 = (p4 - p1) / 4f;
					Vector3 t4 = (p3 - p2) / 4f;

					Vector3 u1 = p1 + t1;
					Vector3 u2 = u1 + t1;
					Vector3 u3 = u2 + t1;

					Vector3 u4 = p4 + t2;
					Vector3 u5 = u4 + t2;
					Vector3 u6 = u5 + t2;

					Vector3 u7 = p1 + t3;
					Vector3 u8 = u7 + t3;
					Vector3 u9 = u8 + t3;

					Vector3 u10 = p2 + t4;
					Vector3 u11 = u10 + t4;
					Vector3 u12 = u11 + t4;

					Vector3 r1 = (u10 - u7) / 4f;
					Vector3 r2 = (u11 - u8) / 4f;
					Vector3 r3 = (u12 - u9) / 4f;

					Vector3 w1 = u7 + r1;
					Vector3 w2 = w1 + r1;
					Vector3 w3 = w2 + r1;

					Vector3 w4 = u8 + r2;
					Vector3 w5 = w4 + r2;
					Vector3 w6 = w5 + r2;

					Vector3 w7 = u9 + r3;
					Vector3 w8 = w7 + r3;
					Vector3 w9 = w8 + r3;

					// Each tile covers four grid cells per axis; for example, minRp.x = 10 with ix
					// = 2 gives x0 = 48 before wrapping.
					int x0 = 4 * (ix + x);
					int z0 = 4 * (iz + z);
					int x1, x2, x3, x4, z1, z2, z3, z4;
					grid.Wrap2d(x0, z0, out x1, out z1);
					int w_gap = grid.width - x1;
					int h_gap = grid.height - z1;
					x2 = x1 + 1;
					x3 = x1 + 2;
					x4 = x1 + 3;
					// The following cells are taken modulo the width only near the edge; with
					// width 64 and x1 = 62, the gap is 2, so x2..x4 become 63, 0, 1.
					if (w_gap <= 3) {
						x2 = x2 % grid.width;
						x3 = x3 % grid.width;
						x4 = x4 % grid.width;
					}
					z2 = z1 + 1;
					z3 = z1 + 2;
					z4 = z1 + 3;
					if (h_gap <= 3) {
						z2 = z2 % grid.height;
						z3 = z3 % grid.height;
						z4 = z4 % grid.height;
					}

					// In cellXZ the first digit is the x offset, which steps along p1 to p4 in the
					// drawing, and the second digit is the z offset, which steps along p1 to p2.
					PlanetCell cell11 = grid.GetPlanetCellWrapped(x1, z1);
					PlanetCell cell21 = grid.GetPlanetCellWrapped(x2, z1);
					PlanetCell cell31 = grid.GetPlanetCellWrapped(x3, z1);
					PlanetCell cell41 = grid.GetPlanetCellWrapped(x4, z1);

					PlanetCell cell12 = grid.GetPlanetCellWrapped(x1, z2);
					PlanetCell cell22 = grid.GetPlanetCellWrapped(x2, z2);
					PlanetCell cell32 = grid.GetPlanetCellWrapped(x3, z2);
					PlanetCell cell42 = grid.GetPlanetCellWrapped(x4, z2);

					PlanetCell cell13 = grid.GetPlanetCellWrapped(x1, z3);
					PlanetCell cell23 = grid.GetPlanetCellWrapped(x2, z3);
					PlanetCell cell33 = grid.GetPlanetCellWrapped(x3, z3);
					PlanetCell cell43 = grid.GetPlanetCellWrapped(x4, z3);

					PlanetCell cell14 = grid.GetPlanetCellWrapped(x1, z4);
					PlanetCell cell24 = grid.GetPlanetCellWrapped(x2, z4);
					PlanetCell cell34 = grid.GetPlanetCellWrapped(x3, z4);
					PlanetCell cell44 = grid.GetPlanetCellWrapped(x4, z4);

					_DrawCell(cell11, p1, u1, u7, w1);
					_DrawCell(cell12, u1, u2, w1, w2);
					_DrawCell(cell13, u2, u3, w2, w3);
					_DrawCell(cell14, u3, p2, w3, u10);

					_DrawCell(cell21, u7, w1, u8, w4);
					_DrawCell(cell22, w1, w2, w4, w5);
					_DrawCell(cell23, w2, w3, w5, w6);
					_DrawCell(cell24, w3, u10, w6, u11);

					_DrawCell(cell31, u8, w4, u9, w7);
					_DrawCell(cell32, w4, w5, w7, w8);
					_DrawCell(cell33, w5, w6, w8, w9);
					_DrawCell(cell34, w6, u11, w9, u12);

					_DrawCell(cell41, u9, w7, p4, u4);
					_DrawCell(cell42, w7, w8, u4, u5);
					_DrawCell(cell43, w8, w9, u5, u6);
					_DrawCell(cell44, w9, u12, u6, p3);
				}
			}
			GL.End();
		}
		
		/// <summary>
		/// Any index outside layerColors, including -1, gets opaque red.
		/// </summary>
		Color32 GetPathLayerColor(int index, bool active) {
			if (index < 0 || index >= layerColors.Length) {
				return new Color32(0xFF, 0, 0, 0xFF);
			}
			return active ? layerColors[index] : layerColorsFade[index];
		}

		

		/// <summary>
		/// Arguments come in lattice order, with two corners on one edge and then the two opposite
		/// corners. They are emitted as a, b, c, d so that the quad goes around its perimeter.
		/// </summary>
		void _DrawCell(PlanetCell cell,Vector3 a,Vector3 b,Vector3 d,Vector3 c) {
			
			if (isBlockVisible) {
				// Block states are exclusive: unreachable takes priority over the Extension and
				// Crowd masks.
				if(cell.unreachable) {
					GL.Color(blockColor);
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
				else if(cell.mask == EBarrierMask.Extension) {
					GL.Color(extensionColor);
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
				else if(cell.mask == EBarrierMask.Crowd) {
					GL.Color(crowdColor);
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
			}

            // Layer quads are lowered by layerOffset below the block quads. The checks run in
            // order: visibleLayerId gets the active colour, anything above layerCount gets
            // invalidLayerColor, and the rest get the faded colour.
            if (isLayerVisible || visibleLayerId >= 0) {
				a.y = a.y - layerOffset;
				b.y = b.y - layerOffset;
				c.y = c.y - layerOffset;
				d.y = d.y - layerOffset;

				if (cell.layerId == visibleLayerId) {
					GL.Color(GetPathLayerColor(cell.layerId, true));
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
				else if (cell.layerId > layerCount) {
					GL.Color(invalidLayerColor);
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
				else {
					GL.Color(GetPathLayerColor(cell.layerId, false));
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
			}

			// Corners are value copies already lowered by the layer step when it ran, so zone
			// quads sit a further 0.001 below the layer quads.
			if(isZoneVisible && cell.zoneId != Int32.MinValue) {
				var zone = _scene.FindZoneById(cell.zoneId);
				if(zone != null) {
					a.y = a.y - 0.001f;
					b.y = b.y - 0.001f;
					c.y = c.y - 0.001f;
					d.y = d.y - 0.001f;

					GL.Color(ColorEx.ARGB(zone.color));
					GL.Vertex(a);
					GL.Vertex(b);
					GL.Vertex(c);
					GL.Vertex(d);
				}
			}
		}


		#endregion

		#region users

	    /// <summary>
	    /// Selects whether DrawLines adds the per-triangle normal segments.
	    /// </summary>
	    public enum ENormalMode {
			None, Triangle
		}

		/// <summary>
		/// Written in Update and read in DrawQuads to highlight the tile under the pointer.
		/// </summary>
		bool _isPointerValid;
		int _tilePointerX, _tilePointerY;

		#endregion
	}
}
