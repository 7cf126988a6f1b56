/*
 * Wraps a quadtree so that queries near the world edges wrap around, as on a torus in X and Z.
 * Initialize builds the root node over the given bounds grown by a margin, and it must run before
 * Insert or either query, since both use the root directly. Each query first searches the root
 * with the given box. When the box pokes past the unextended bounds, it searches again with the
 * box moved one world size across the opposite edge. Every hit is appended to the caller's list.
 * FindInSphere tests each item's distance, while QuickFind takes whole intersecting nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.QT
{
	public class LoopRoot<T> where T : IObject
	{
		private QuadNode<T> _root;
		/// <summary>
		/// _min and _max are the unextended bounds used to detect edge crossings, and _size is
		/// their extent, which is the wrap distance.
		/// </summary>
		private Vector3 _min;
		private Vector3 _max;
		private Vector3 _size;

		public LoopRoot()
		{
			
		}

		public void Initialize(Vector3 min, Vector3 max, float extension)
		{
			// The margin is added only on X and Z, the axes the tree splits; e.g. bounds 0..100
			// with extension 10 give a root covering -10..110, while the wrap checks still use
			// 0..100.
			var e = new Vector3(extension, 0, extension);
			this._min = min;
			this._max = max;
			this._size = max - min;
			this._root = new QuadNode<T>(null, min - e, max + e);
		}

		public QuadNode<T> Insert(T item)
		{
			return this._root.Insert(item);
		}

		public void Clear()
		{
			if (this._root != null) {
				this._root.Clear();
			}
		}
		
		/// <summary>
		/// Appends matches to results without clearing it. A layer of 0 disables the type mask, and
		/// filter may be null. The plain search always runs, and edge crossings add up to three
		/// more.
		/// </summary>
		public void FindInSphere(AABB sphere, List<T> results, int layer = 0, Func<T, bool> filter = null)
		{
			var min = sphere._min;
			var max = sphere._max;
			var mirror = ELoopMirror.None;
			// A box sticking out on the low X side sets Right, which later shifts the query by
			// +size.x so it reaches items near the high edge. Because of the else-if, only one
			// side per axis is flagged, and the low side wins when a box overhangs both. Example:
			// with bounds 0..100, a center at x 5 and a radius of 10 give min.x -5, so the wrapped
			// search is centered at x 105 and covers 95..115.
			if (min.x < this._min.x) {
				mirror |= ELoopMirror.Right;
			} else if (max.x > this._max.x) {
				mirror |= ELoopMirror.Left;
			}

			// The same test on Z: the low side sets Top, which shifts by +size.z, and the high
			// side sets Bottom, which shifts by -size.z.
			if (min.z < this._min.z) {
				mirror |= ELoopMirror.Top;
			} else if (max.z > this._max.z) {
				mirror |= ELoopMirror.Bottom;
			}
			// Passing false for skip_cross makes the root run its own intersection test.
			this._root.FindInSphere(sphere, results, layer, false, filter);
			if (mirror != ELoopMirror.None) {
				var center = sphere._center;
				// The shifted queries are rebuilt from the center with halfSize.x as the radius,
				// so only the X half size of the incoming box carries over.
				var halfSize = sphere._halfSize.x;
				switch (mirror) {
					case ELoopMirror.Top:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Bottom:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Left:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Right:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						break;
					// Each corner case runs three extra searches, using the Z shift, the X shift
					// and the diagonal shift that combines both.
					case ELoopMirror.TopLeft:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.TopRight:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.BottomLeft:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.BottomRight:
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.FindInSphere(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same edge handling as FindInSphere but delegates to QuadNode.QuickFind, which
		/// takes every item in an intersecting node without a per-item distance test, so results
		/// are coarser. filter may be null.
		/// </summary>
		public void QuickFind(AABB sphere, List<T> results, int layer, Func<T, bool> filter)
		{
			var min = sphere._min;
			var max = sphere._max;
			var mirror = ELoopMirror.None;
			if (min.x < this._min.x) {
				mirror |= ELoopMirror.Right;
			} else if (max.x > this._max.x) {
				mirror |= ELoopMirror.Left;
			}

			if (min.z < this._min.z) {
				mirror |= ELoopMirror.Top;
			} else if (max.z > this._max.z) {
				mirror |= ELoopMirror.Bottom;
			}
			this._root.QuickFind(sphere, results, layer, false, filter);
			if (mirror != ELoopMirror.None) {
				var center = sphere._center;
				var halfSize = sphere._halfSize.x;
				switch (mirror) {
					case ELoopMirror.Top:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Bottom:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Left:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.Right:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.TopLeft:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.TopRight:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z + this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.BottomLeft:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x - this._size.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
					case ELoopMirror.BottomRight:
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z), halfSize), results, layer, false, filter);
						this._root.QuickFind(AABB.FromSphere(new Vector3(center.x + this._size.x, center.y, center.z - this._size.z), halfSize), results, layer, false, filter);
						break;
				}
			}
		}
	}
}
