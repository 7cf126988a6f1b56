/*
 * Draws a regular polygon as a UI graphic, where each corner's radius and colour come from
 * per-vertex arrays. The radius and colour setters either write a value at once or start a
 * half-second tween: from-buffers take a snapshot of the current values and to-buffers hold the
 * targets. Update interpolates every vertex each frame and marks the mesh dirty, and
 * OnPopulateMesh then rebuilds the quads from the current arrays.
 */
namespace ME.UI {
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	[ExecuteInEditMode]
	[AddComponentMenu("UI/Extensions/Primitives/Polygon")]
	public class UIPolygon : Graphic {
		public bool fill = true;
		public float thickness = 5;
		[Range(0, 360)]
		public int segments = 3;
		public float[] vertexDistances;
		public Color[] vertexColors;

		/// <summary>
		/// Tween length in seconds; Update measures it with realtimeSinceStartup, so time scale
		/// does not slow it.
		/// </summary>
		float _duration = 0.5f;
		bool _isAnimating;
		float _startTime;
		float[] _fromDistances, _toDistances;
		Color[] _fromColors, _toColors;

		/// <summary>
		/// Arrays are sized to segments when null or empty. The from/to buffers start equal to the
		/// current values, so animating one index leaves the others where they are. CopyTo throws
		/// if a serialized array is longer than segments.
		/// </summary>
		protected override void Awake() {
			base.Awake();

			if (vertexDistances == null || vertexDistances.Length == 0) {
				vertexDistances = new float[segments];
			}

			if (vertexColors == null || vertexColors.Length == 0) {
				vertexColors = new Color[segments];
			}

			if (_fromDistances == null) {
				_fromDistances = new float[segments];
			}

			vertexDistances.CopyTo(_fromDistances, 0);

			if (_fromColors == null) {
				_fromColors = new Color[segments];
			}

			vertexColors.CopyTo(_fromColors, 0);

			if (_toDistances == null) {
				_toDistances = new float[segments];
			}

			vertexDistances.CopyTo(_toDistances, 0);

			if (_toColors == null) {
				_toColors = new Color[segments];
			}

			vertexColors.CopyTo(_toColors, 0);
		}

		void Update() {
			if (!_isAnimating) {
				return;
			}

			var t = Time.realtimeSinceStartup - _startTime;
			if (t < _duration) {
				// Example: 0.25 s into the 0.5 s tween gives ratio 0.5, so each vertex sits
				// halfway between its from and to values.
				var ratio = t / _duration;
				for (var i = 0; i < segments; i++) {
					vertexDistances[i] = Mathf.Lerp(_fromDistances[i], _toDistances[i], ratio);
					vertexColors[i] = Color.Lerp(_fromColors[i], _toColors[i], ratio);
				}
			} else {
				// Once the time is up, values snap exactly to the targets, so the tween never ends
				// short of them.
				for (var i = 0; i < segments; i++) {
					vertexDistances[i] = _toDistances[i];
					vertexColors[i] = _toColors[i];
				}
				_isAnimating = false;
			}
			SetVerticesDirty();
		}

		/// <summary>
		/// Packs up to four vertices into a quad for AddUIVertexQuad; each vertex's final colour is
		/// the one passed in colors.
		/// </summary>
		protected UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs, Color[] colors) {
			var vbo = new UIVertex[4];
			for (var i = 0; i < vertices.Length; i++) {
				var vert = UIVertex.simpleVert;
				vert.color = color;
				vert.position = vertices[i];
				vert.uv0 = uvs[i];
				vert.color = colors[i];
				vbo[i] = vert;
			}
			return vbo;
		}

		protected float GetDistance(int index) {
			if (vertexColors == null) {
				return 1;
			}

			// Indices wrap around: -1 reads the last entry and any index past the end reads entry
			// 0, so the polygon closes on itself.
			if (index < 0) {
				return vertexDistances[vertexDistances.Length - 1];
			}

			if (index < vertexDistances.Length) {
				return vertexDistances[index];
			}

			return vertexDistances[0];
		}

		protected Color GetColor(int index) {
			if (vertexColors == null) {
				return Color.white;
			}

			if (index < 0) {
				return vertexColors[vertexColors.Length - 1];
			}

			if (index < vertexColors.Length) {
				return vertexColors[index];
			}

			return vertexColors[0];
		}

		/// <summary>
		/// Averages all vertex colours component-wise; red and blue give (0.5, 0, 0.5) with their
		/// averaged alpha. This is the colour used at the centre or inner ring.
		/// </summary>
		protected Color CalculateMiddleColor() {
			if (vertexColors == null) {
				return Color.white;
			}

			var r = 0f;
			var g = 0f;
			var b = 0f;
			var a = 0f;
			var len = vertexColors.Length;

			for (var i = 0; i < len; i++) {
				r += vertexColors[i].r;
				g += vertexColors[i].g;
				b += vertexColors[i].b;
				a += vertexColors[i].a;
			}

			return new Color(r, g, b, a) / len;
		}

		protected override void OnPopulateMesh(VertexHelper vh) {
			// The radius scale is the rect's width times its negative pivot x: pivot 0.5 and width
			// 100 give -50. Thickness is clamped to half the width, so thickness 5 places the
			// inner ring at -45.
			var innerOffset = -rectTransform.pivot.x * rectTransform.rect.width;
			var outerOffset = -rectTransform.pivot.x * rectTransform.rect.width + Mathf.Clamp(thickness, 0, rectTransform.rect.width * 0.5f);
			var mid = CalculateMiddleColor();

			vh.Clear();

			var uv0 = new Vector2(0, 0);
			var uv1 = new Vector2(0, 1);
			var uv2 = new Vector2(1, 1);
			var uv3 = new Vector2(1, 0);

			var prevX = Vector2.zero;
			var prevY = Vector2.zero;

			// The loop runs segments+1 times so the last quad joins back to vertex 0; the first
			// pass starts from prevX at the origin and adds a zero-area piece.
			var degrees = 360f / segments;
			var totalSegment = segments + 1;
			for (var i = 0; i < totalSegment; i++) {
				var distance = GetDistance(i);

				// The angle starts at -90 degrees. Because the scale factor is negative, vertex 0
				// lands straight up: cos 0 and sin -1 times -50 gives (0, 50·distance).
				var rad = Mathf.Deg2Rad * (i * degrees - 90);
				var x = Mathf.Cos(rad) * distance;
				var y = Mathf.Sin(rad) * distance;

				uv0 = new Vector2(0, 1);
				uv1 = new Vector2(1, 1);
				uv2 = new Vector2(1, 0);
				uv3 = new Vector2(0, 0);

				var prevPosition0 = prevX;
				var outer = new Vector2(innerOffset * x, innerOffset * y);
				// When filled, both inner points collapse to the centre, so each quad becomes a
				// triangle fanning out from the middle.
				var inner = fill ? Vector2.zero : new Vector2(outerOffset * x, outerOffset * y);

				var prevPosition3 = fill ? Vector2.zero : prevY;

				prevX = outer;
				prevY = inner;

				// Along the rim, each edge blends from the previous vertex's colour to the current
				// one, while the inner side uses the averaged colour.
				var prevColorOuter = GetColor(i - 1);
				var colorOuter = GetColor(i);
				var prevColorInner = mid;
				var colorInner = mid;

				var verts = new[] {
					prevPosition0, outer, inner, prevPosition3
				};
				var uvs = new[] {
					uv0, uv1, uv2, uv3
				};
				var colors = new[] {
					prevColorOuter, colorOuter, prevColorInner, colorInner
				};

				vh.AddUIVertexQuad(SetVbo(verts, uvs, colors));
			}
		}

		public void SetVertexDistance(int index, float distance, bool immediate) {
			if (index < 0 || index >= segments) {
				return;
			}

			// An immediate write updates all three buffers, so a tween that is running cannot pull
			// this vertex back.
			if (immediate) {
				vertexDistances[index] = distance;
				_fromDistances[index] = distance;
				_toDistances[index] = distance;
			} else {
				// Snapshots both distances and colours as the new start, so any tween in progress
				// continues from where it is now. Targets already set on other indices are kept,
				// and the timer restarts.
				vertexDistances.CopyTo(_fromDistances, 0);
				vertexColors.CopyTo(_fromColors, 0);
				_toDistances[index] = distance;
				_isAnimating = true;
				_startTime = Time.realtimeSinceStartup;
			}

			SetVerticesDirty();
		}

		public void SetVertexColor(int index, Color color, bool immediate) {
			if (index < 0 || index >= segments) {
				return;
			}

			if (immediate) {
				vertexColors[index] = color;
				_fromColors[index] = color;
				_toColors[index] = color;
			} else {
				// Same as the distance setter: both arrays are captured as the start, so a
				// distance tween in progress restarts smoothly from its current point.
				vertexDistances.CopyTo(_fromDistances, 0);
				vertexColors.CopyTo(_fromColors, 0);
				_toColors[index] = color;
				_isAnimating = true;
				_startTime = Time.realtimeSinceStartup;
			}

			SetVerticesDirty();
		}
	}
}
