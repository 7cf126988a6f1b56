/*
 * Keeps, for one soldier, a list of opposing soldiers sorted ascending by threat points, so the
 * most negative entry is first; negative points count as hostile threat. Each entry also registers
 * this list in the target soldier's _whoRefMe, letting a soldier find every list that names it.
 * The search methods pick targets from the head and favour taunting soldiers, while Add and
 * Multiply reposition an entry after each change.
 */
namespace ME.Entity {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class ThreatEntry {
		public PlanetSoldier who;
		public float		 threatPoint;

		public ThreatEntry(PlanetSoldier w, float t) {
			who = w;
			threatPoint = t;
		}
	}

	/**
	 * 1, insert on hit
	 * 2, sort each insert
	 */
	public class ThreatList {
		private PlanetSoldier					   _self;
		private LinkedList<ThreatEntry>			   _entries;
		private LinkedList<ThreatList>			   _whoRefMe;

		public ThreatList(PlanetSoldier self) {
			_self		= self;
			_entries	= new LinkedList<ThreatEntry>();
			_whoRefMe	= new LinkedList<ThreatList>();
		}

		public int size {
			get { return _entries.Count; }
		}

		public bool isEmpty {
			get { return _entries.Count == 0; }
		}

		public int refs {
			get { return _whoRefMe.Count; }
		}

		/// <summary>
		/// The head holds the lowest value, which is the strongest threat.
		/// </summary>
		public bool GetTopThreatPoint(out float value) {
			LinkedListNode<ThreatEntry> node = _entries.First;

			if(node != null) {
				value = node.Value.threatPoint;
				return true;
			}

			value = 0;

			return false;
		}

		public void ForEach_unsafe(Action<ThreatEntry> method) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			while(i != null) {
				ThreatEntry node = i.Value;

				if(node.who != null) {
					method.Invoke(node);
				}

				i = i.Next;
			}
		}

		public void ForEachRef_unsafe(Action<PlanetSoldier> method) {
			LinkedListNode<ThreatList> i = _whoRefMe.First;

			while(i != null) {
				ThreatList node = i.Value;

				if(node != null && node._self != null) {
					method.Invoke(node._self);
				}

				i = i.Next;
			}
		}

		/// <summary>
		/// Returns the first living, filtered entry with points at or below 0; taunting is ignored,
		/// and zero-point entries also qualify here.
		/// </summary>
		public PlanetSoldier SearchAutoIgnoreTaunting(Func<PlanetSoldier, bool> method) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			ThreatEntry entry = null;

			PlanetSoldier who;

			PlanetSoldier rs = null;

			while(i != null) {
				entry = i.Value;

				who = entry.who;

				if(who != null && who.isAlive && entry.threatPoint <= 0) {
					if (method == null || method.Invoke(who)) {
						rs = who;
						break;
					}
				}

				i = i.Next;
			}

			return rs;
		}

		/// <summary>
		/// A taunting soldier returns at once; otherwise the result is the first qualifying entry,
		/// which has the most negative points.
		/// </summary>
		public PlanetSoldier SearchAuto(Func<PlanetSoldier, bool> method) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			ThreatEntry entry = null;

			PlanetSoldier who;

			PlanetSoldier rs = null;

			while(i != null) {
				entry = i.Value;

				who = entry.who;

				if(who != null && who.isAlive && entry.threatPoint < 0) {
					if (method == null || method.Invoke(who)) {
						if(who.isTaunting) {
							return who;
						} else if(rs == null){
							rs = who;
						}
					}
				}

				i = i.Next;
			}

			return rs;
		}

		/// <summary>
		/// Taunting still wins. Otherwise the first entry whose kind shares a bit with favKind is
		/// chosen, and failing that the first qualifying entry.
		/// </summary>
		public PlanetSoldier SearchAuto(ESoldierKind favKind, Func<PlanetSoldier, bool> method) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			ThreatEntry entry = null;

			PlanetSoldier who;

			PlanetSoldier rs  = null;
			PlanetSoldier rs2 = null;

			while(i != null) {
				entry = i.Value;

				who = entry.who;

				if(who != null && who.isAlive && entry.threatPoint < 0) {
					if (method == null || method.Invoke(who)) {
						if(who.isTaunting) {
							// no need to filter kind
							return who;
						} else {
							if(rs == null) {
								rs = who;
							}

							if(rs2 == null) {
								// filter kind
								if((who.kind&favKind) != 0) {
									rs2 = who;
								}
							}
						}
					}
				}

				i = i.Next;
			}

			// ignore who's kind
			return rs2 ?? rs;
		}

		/// <summary>
		/// index counts only qualifying entries, starting from 0. If there are fewer than that, the
		/// last entry's soldier is returned whether or not it qualifies: with three qualifying
		/// entries and index 5, the tail's soldier comes back. An empty list returns null.
		/// </summary>
		public PlanetSoldier Search(int index, Func<PlanetSoldier, bool> method) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			int j = 0;

			ThreatEntry entry = null;

			while(i != null) {
				entry = i.Value;

				PlanetSoldier who = entry.who;

				if(who != null && who.isAlive && entry.threatPoint < 0) {
					if (method == null || method.Invoke(who)) {
						if(j == index) {
							return who;
						} else {
							j++;
						}
					}
				}

				i = i.Next;
			}

			return entry != null ? entry.who : null;
		}

		public ThreatEntry Find(PlanetSoldier who) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			while(i != null) {
				ThreatEntry one = i.Value;

				if(one.who == who) {
					return one;
				}

				i = i.Next;
			}

			return null;
		}

		private LinkedListNode<ThreatEntry> IndexOf(PlanetSoldier who) {
			LinkedListNode<ThreatEntry> i = _entries.First;

			while(i != null) {
				ThreatEntry one = i.Value;

				if(one.who == who) {
					return i;
				}

				i = i.Next;
			}

			// Reaching here, i is null, so a missing soldier yields null.
			return i;
		}

		/// <summary>
		/// Adds threat against who to every list that has this soldier as an entry, without
		/// broadcasting, so those soldiers also record who.
		/// </summary>
		public void AddRef(PlanetSoldier who, float value) {
			if(who == null || who == _self) {
				return;
			}

			LinkedListNode<ThreatList> i = _whoRefMe.First;

			while(i != null) {
				ThreatList node = i.Value;

				if(node != null && node._self != null) {
					node.Add(who, value, false);
				}

				i = i.Next;
			}
		}

		public void Add(PlanetSoldier who, float value, bool bBroadcast) {
			// Null, self and same-force soldiers are never recorded.
			if(who == null || who == _self || who.forceId == _self.forceId) {
				return;
			}

			LinkedListNode<ThreatEntry> i = IndexOf(who);

			// A new entry with non-positive value enters combat and is inserted by value. An
			// existing entry moves toward the head when value is negative and toward the tail when
			// positive; a value of 0 leaves it unchanged.
			if(i == null) {
				if(value <= 0 && who.forceId != _self.forceId) {
					_self.EnterCombat();
				}

				InsertNew(who, value);

				if(bBroadcast) {
					_self.BroadcastThreat(who);
				}
			} else {
				if(value < 0) {
					if(who.forceId != _self.forceId) {
						_self.EnterCombat();
					}

					i.Value.threatPoint += value;
					
					MoveHead(i);
				} else if(value > 0) {
					i.Value.threatPoint += value;
					
					MoveTail(i);
				}
			}
		}

		public void Multiply(PlanetSoldier who, float factor) {
			if(who == null || who == _self || who.forceId == _self.forceId) {
				return;
			}

			LinkedListNode<ThreatEntry> i = IndexOf(who);

			// A missing soldier is inserted at 0 points and the factor is ignored.
			if(i == null) {
				InsertNew(who, 0);
			} else {
				ThreatEntry t = i.Value;
				float p = t.threatPoint;

				// Direction follows the sign of the change: -10 × 0.5 gives -5, which rises, so
				// the entry moves toward the tail, while -10 × 2 gives -20 and moves toward the
				// head. Factors 0 and 1 and entries at 0 points are left alone.
				if(p < 0) {
					if(factor > 0) {
						if(factor < 1) {
							t.threatPoint *= factor;
							
							MoveTail(i);
						} else if(factor > 1) {
							t.threatPoint *= factor;
							
							MoveHead(i);
						}
					} else if(factor < 0) {
						t.threatPoint *= factor;
						
						MoveTail(i);
					}
				} else if(p > 0) {
					if(factor > 0) {
						if(factor < 1) {
							t.threatPoint *= factor;
							
							MoveHead(i);
						} else if(factor > 1) {
							t.threatPoint *= factor;
							
							MoveTail(i);
						}
					} else if(factor < 0) {
						t.threatPoint *= factor;
						
						MoveHead(i);
					}
				}
			}
		}

		public void Clear() {
			LinkedListNode<ThreatEntry> i = _entries.First;

			while(i != null) {
				PlanetSoldier who = i.Value.who;

				if(who != null) {
					// Unregisters this list from each target's back-references before the entries
					// are dropped.
					who.threats._whoRefMe.Remove(this);
				}

				i = i.Next;
			}

			_entries.Clear();
		}

		public void ClearRef() {
			// Removes this soldier from every list that names it, but leaves _whoRefMe filled,
			// unlike OnDestroy.
			LinkedListNode<ThreatList> i = _whoRefMe.First;

			while(i != null) {
				ThreatList node = i.Value;

				if(node != null && node._self != null) {
					node.Remove(_self);
				}

				i = i.Next;
			}
		}

		/// <summary>
		/// Only the entry is removed; the target's _whoRefMe still holds this list.
		/// </summary>
		private void Remove(PlanetSoldier who) {
			LinkedListNode<ThreatEntry> i = IndexOf(who);

			if(i != null) {
				_entries.Remove(i);
			}
		}

		private void InsertNew(PlanetSoldier target, float value) {
			ThreatEntry entry = new ThreatEntry(target, value);

			LinkedListNode<ThreatEntry> current = _entries.First;

			// Registration happens before insertion, so the back-reference exists whichever branch
			// places the entry.
			target.threats._whoRefMe.AddLast(this);

			while(current != null) {
				ThreatEntry who = current.Value;

				// The new entry goes before the first strictly larger value, so it follows any
				// equal entries.
				if(entry.threatPoint < who.threatPoint) {
					_entries.AddBefore(current, entry);
					return;
				}

				current = current.Next;
			}

			_entries.AddLast(entry);
		}

		// move towards head part if value is greater
		private void MoveHead(LinkedListNode<ThreatEntry> node) {
			// Used after points decrease: it scans from the head to the node's own position and
			// reinserts before the first larger value; if none is found, the node stays.
			ThreatEntry target = node.Value;

			float p = target.threatPoint;

			LinkedListNode<ThreatEntry> i = _entries.First;

			while(i != null && i != node) {
				if(p < i.Value.threatPoint) {
					_entries.Remove(node);

					_entries.AddBefore(i, target);

					return;
				}

				i = i.Next;
			}
		}

		// move towards tail part if value is less
		private void MoveTail(LinkedListNode<ThreatEntry> node) {
			// Used after points increase: it scans back from the tail and reinserts after the
			// first smaller value.
			ThreatEntry target = node.Value;

			float p = target.threatPoint;
		
			LinkedListNode<ThreatEntry> i = _entries.Last;

			while(i != null && i != node) {
				if(p > i.Value.threatPoint) {
					_entries.Remove(node);

					_entries.AddAfter(i, target);

					return;
				}

				i = i.Previous;
			}
		}

		/// <summary>
		/// Drops this soldier's own entries and then removes the soldier from every list that
		/// references it, leaving no links in either direction.
		/// </summary>
		public void OnDestroy() {
			Clear();

			{
				LinkedListNode<ThreatList> i = _whoRefMe.First;

				while(i != null) {
					i.Value.Remove(_self);

					i = i.Next;
				}

				_whoRefMe.Clear();
			}
		}
	}
}
