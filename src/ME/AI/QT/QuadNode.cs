/*
 * A quadtree over X and Z that stores each item in the deepest node whose square fully contains
 * the item's bounds, creating child quadrants only on demand. Insert returns that node, and Delete
 * must later be called on it, since removal touches only one node's list. Both queries walk down
 * from a node and prune subtrees whose bounds miss the query. QuickFind also stops testing beneath
 * a node the box fully covers and takes items without checking their own bounds, while
 * FindInSphere checks each item by center distance. Clear drops all items and children but keeps
 * the node's own bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.QT
{

	// Implements a quadtree.
	// Each node has a maximum of four children and stores items as objects which include
	// a AABB access.
	// Child nodes are created as necessary when new objects are added.
	// This quadtree never rebalances to avoid the overhead associated with tracking
	// when a tree is balanced.
	// Only works in 2D (X, Z).
	public class QuadNode<T> where T : IObject
	{
		/// <summary>
		/// A counter shared by all nodes of the same T, giving each node a distinct id in creation
		/// order; Clear does not reset it.
		/// </summary>
		private static int		__id_gen = 0;
		private int			_id;

		//childs & parent

		public QuadNode<T>	_parent;
		protected AABB			_aabb;
		public int				_depth;
		public Color			_color;
		/// <summary>
		/// Quadrant slots are indexed by dx + dz, where dx is 2 for the high-X half and dz is 1 for
		/// the high-Z half: 0 is low X low Z, 1 is low X high Z, 2 is high X low Z, 3 is high X
		/// high Z. The array length reuses MaxDepth, which is 4.
		/// </summary>
		public QuadNode<T>[]	children;
		protected LinkedList<T>	_objects;

		public int id => this._id;
		public const int MaxDepth = 4;
		public bool Contains(AABB other)
		{
			return this._aabb.Contains(other);
		}

		public bool Intersect(AABB other)
		{
			return this._aabb.Intersect(other);
		}

		/// <summary>
		/// True when the item's full width on X and Z fits within this node's half width, i.e. it
		/// would fit a quadrant by size alone.
		/// </summary>
		private bool ValidateSize(T so)
		{
			var bounds = so.aabb;
			return (bounds._size.x <= this._aabb._halfSize.x && bounds._size.z <= this._aabb._halfSize.z);
		}

		//construct

		public QuadNode(QuadNode<T> parent, Vector3 min, Vector3 max)
		{
			this._id = __id_gen++;
			this._objects = new LinkedList<T>();
			this.children = new QuadNode<T>[MaxDepth];
			this._color = new Color( UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1.0f );
			this._parent = parent;
			// The root has depth 0 and Insert stops descending at MaxDepth, so a tree has at most
			// five levels.
			this._depth = parent != null ? parent._depth + 1 : 0;
			this._aabb = new AABB( min, max );
		}

		/// <summary>
		/// A nodeType of 0 takes every item; otherwise an item qualifies when its nodeType shares a
		/// bit with the mask. A non-null filter is applied after the mask.
		/// </summary>
		public void QuickFind(AABB box, List<T> results, int nodeType, bool skip_cross, Func<T, bool> filter)
		{
			// skip_cross is true when an ancestor lay fully inside box, so this whole subtree is
			// taken without further intersection tests.
			if (skip_cross) {
				if (nodeType == 0) {
					if (filter != null) {
						for (var node = this._objects.First; node != null; node = node.Next) {
							var obj = node.Value;
							if (filter(obj) == true) {
								results.Add(obj);
							}
						}
					} else {
						results.AddRange(this._objects);
					}
				} else {
					if (filter != null) {
						for (var node = this._objects.First; node != null; node = node.Next) {
							var obj = node.Value;
							if ((obj.nodeType & nodeType) != 0 && filter(obj) == true) {
								results.Add(obj);
							}
						}
					} else {
						for (var node = this._objects.First; node != null; node = node.Next) {
							var obj = node.Value;
							if ((obj.nodeType & nodeType) != 0) {
								results.Add(obj);
							}
						}
					}
				}
				if (this.children[0] != null) {
					this.children[0].QuickFind(box, results, nodeType, skip_cross, filter);
				}
				if (this.children[1] != null) {
					this.children[1].QuickFind(box, results, nodeType, skip_cross, filter);
				}
				if (this.children[2] != null) {
					this.children[2].QuickFind(box, results, nodeType, skip_cross, filter);
				}
				if (this.children[3] != null) {
					this.children[3].QuickFind(box, results, nodeType, skip_cross, filter);
				}
			} else {
				// All items of an intersecting node are taken, including ones lying outside box.
				if (box.Intersect(this._aabb) == true) {
					if (nodeType == 0) {
						if (filter != null) {
							for (var node = this._objects.First; node != null; node = node.Next) {
								var obj = node.Value;
								if (filter(obj) == true) {
									results.Add(obj);
								}
							}
						} else {
							results.AddRange(this._objects);
						}
					} else {
						if (filter != null) {
							for (var node = this._objects.First; node != null; node = node.Next) {
								var obj = node.Value;
								if ((obj.nodeType & nodeType) != 0 && filter(obj) == true) {
									results.Add(obj);
								}
							}
						} else {
							for (var node = this._objects.First; node != null; node = node.Next) {
								var obj = node.Value;
								if ((obj.nodeType & nodeType) != 0) {
									results.Add(obj);
								}
							}
						}
					}
					// If box covers this node, all descendants lie inside it too, so the children
					// skip the test.
					skip_cross = box.Contains(this._aabb);
					if (this.children[0] != null) {
						this.children[0].QuickFind(box, results, nodeType, skip_cross, filter);
					}
					if (this.children[1] != null) {
						this.children[1].QuickFind(box, results, nodeType, skip_cross, filter);
					}
					if (this.children[2] != null) {
						this.children[2].QuickFind(box, results, nodeType, skip_cross, filter);
					}
					if (this.children[3] != null) {
						this.children[3].QuickFind(box, results, nodeType, skip_cross, filter);
					}
				}
			}
		}

		//find results in sphere box
		public void FindInSphere(AABB sphere, List<T> results, int layer, bool skip_cross, Func<T, bool> filter)
		{
			//check in node
			if (sphere.Intersect(this._aabb) == true) {
				// The incoming skip_cross is never read, so every node repeats the intersection
				// test. Each item must pass the layer mask (0 means any), then filter, then a
				// distance test: the centers may be at most sphere halfSize.x plus item halfSize.x
				// apart, measured in 3D. Example: a sphere at (0,0,0) with radius 5 and an item at
				// (6,0,0) with half size 2 give 6 ≤ 7, so the item is added.
				var node = this._objects.First;
				if (filter != null) {
					while (node != null) {
						var current = node.Value;
						//check with node items
						var intersect = current.aabb;

						if (layer == 0 || (current.nodeType & layer) != 0) {
							if (filter(current) == true) {
								if ((intersect._center - sphere._center).magnitude <= (sphere._halfSize.x + intersect._halfSize.x)) {
									results.Add(current);
								}
							}
						}
						node = node.Next;
					}
				} else {
					while (node != null) {
						var current = node.Value;
						//check with node items
						var intersect = current.aabb;

						if (layer == 0 || (current.nodeType & layer) != 0) {
							if ((intersect._center - sphere._center).magnitude <= (sphere._halfSize.x + intersect._halfSize.x)) {
								results.Add(current);
							}
						}
						node = node.Next;
					}
				}
				skip_cross = sphere.Contains(this._aabb);
				if (this.children[0] != null) {
					this.children[0].FindInSphere(sphere, results, layer, skip_cross, filter);
				}
				if (this.children[1] != null) {
					this.children[1].FindInSphere(sphere, results, layer, skip_cross, filter);
				}
				if (this.children[2] != null) {
					this.children[2].FindInSphere(sphere, results, layer, skip_cross, filter);
				}
				if (this.children[3] != null) {
					this.children[3].FindInSphere(sphere, results, layer, skip_cross, filter);
				}
			}
		}

		//delete from tree
		public void Delete(T so)
		{
			// Removes the first matching entry from this node's list only; an item stored in
			// another node stays where it is.
			this._objects.Remove(so);
		}
		
		/// <summary>
		/// Recurses before nulling each slot, so every list in the subtree is emptied; Insert
		/// recreates quadrants as needed.
		/// </summary>
		public void Clear()
		{
			this._objects.Clear();
			if (this.children[0] != null) {
				this.children[0].Clear();
				this.children[0] = null;
			}
			if (this.children[1] != null) {
				this.children[1].Clear();
				this.children[1] = null;
			}
			if (this.children[2] != null) {
				this.children[2].Clear();
				this.children[2] = null;
			}
			if (this.children[3] != null) {
				this.children[3].Clear();
				this.children[3] = null;
			}
		}
		// return the new node the object was placed in
		public QuadNode<T> Insert(T so)
		{
			//on max depth - stop
			if (this._depth < MaxDepth && this._aabb.Contains(so.aabb) == true) { // parent contains child
				// Reached only when this node is below MaxDepth and fully contains the item;
				// otherwise the else branch stores the item here, including items lying outside
				// the root.
				var nodeCenter = this._aabb._center;
				var objCenter = so.aabb._center;
				//loop into childs, check intersection
				var dx = 0;
				var dz = 0;
				// The quadrant is picked by the item's center, and a center exactly on a midline
				// goes to the low side. Example: a node spanning 0..100 on both axes and a center
				// of (70, 30) give dx 2, dz 0 and d 2, so the child spans X 50..100 and Z 0..50.
				if (objCenter.x > nodeCenter.x) {
					dx = 2;
				}
				if (objCenter.z > nodeCenter.z) {
					dz = 1;
				}
				var d = dx + dz;

				var childs = this.children;

				var child = childs[d];
				// The quadrant is created before the containment check, so a node can gain an
				// empty child when the item then stays here.
				if (child == null) {
					var min = this._aabb._min;
					var max = this._aabb._max;
					if (dx == 0) {
						max.x = this._aabb._center.x;
					} else {
						min.x = this._aabb._center.x;
					}
					if (dz == 0) {
						max.z = this._aabb._center.z;
					} else {
						min.z = this._aabb._center.z;
					}
					child = childs[d] = new QuadNode<T>(this, min, max);
				}

				if (child.Contains(so.aabb) == false) { // object crosses a midline, keep it in this node
					this._objects.AddLast(so);
					return this;
				}

				return child.Insert(so);
			} else { // object is too big to insert into a lower tree and is therefore insert into this tree
				this._objects.AddLast(so);
			}
			return this;
		}
	}
}
