/*
 * Maps numeric event ids to event classes and recycles event instances per class. At first use,
 * the static constructor scans every exported type of the assemblies loaded at that moment for
 * EventIdAttribute. It builds one pool per type, indexed both by id in a list and by type in a
 * dictionary. Create hands out instances and Release returns them to their pool.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ME.Entity {
	public static class SkirmishEventFactory {
		private static List<SkirmishEventObjectPool> _lreg = new List<SkirmishEventObjectPool>(64);
		private static Dictionary<Type, SkirmishEventObjectPool> _mreg = new Dictionary<Type, SkirmishEventObjectPool>();
        
		class SkirmishEventObjectPool {
			private int _id;
			private Type _type;
			private LinkedList<object> _freelist = new LinkedList<object>();

			public SkirmishEventObjectPool(Type type, int id) {
				_id = id;
				_type = type;
			}

			public int id { get { return _id; } }
			public Type type { get { return _type; } }

			public void Push(object free) {
				_freelist.AddLast(free);
			}

			/// <summary>
			/// Hands back the oldest released object first (pushed at the end, taken from the
			/// front) without resetting its fields. With none free it calls the public
			/// parameterless constructor, or returns null if the type has none.
			/// </summary>
			public object Pull() {
				var node = _freelist.First;
				if(node == null) {
					var ctor = _type.GetConstructor(Type.EmptyTypes);
					if(ctor != null) {
						return ctor.Invoke(null);
					}
					return null;
				} else {
					var ret = node.Value;
					_freelist.RemoveFirst();
					return ret;
				}
			}
		}

		static SkirmishEventFactory() {
			var assemblys = AppDomain.CurrentDomain.GetAssemblies();
			for(int i = 0, imax = assemblys.Length; i < imax; ++i) {
				var types = assemblys[i].GetExportedTypes();
				for(int j = 0, jmax = types.Length; j < jmax; ++j) {
					var type = types[j];
					var attrs = type.GetCustomAttributes(typeof(EventIdAttribute), false);
					if(attrs.Length > 0) {
						var eia = attrs[0] as EventIdAttribute;
						int id = eia.id;
						var pool = new SkirmishEventObjectPool(type, id);
						// Negative ids are skipped. The list is padded with nulls up to the id, so
						// id 21 on an empty list grows it to 22 slots. A later type with the same
						// id takes over that slot.
						if(id >= 0) {
							while(_lreg.Count <= id) {
								_lreg.Add(null);
							}
							_lreg[id] = pool;
							_mreg[type] = pool;
						}
					}
				}
			}
		}

		public static object Create(int index) {
			if(index >= 0 && index < _lreg.Count) {
				var pool = _lreg[index];
				return pool == null ? null : pool.Pull();
			}
			return null;
		}

		public static Type GetEventType(int index) {
			if(index >= 0 && index < _lreg.Count) {
				var pool = _lreg[index];
				return pool == null ? null : pool.type;
			}
			return null;
		}

		/// <summary>
		/// An unregistered type yields null with index 0, which is also a registered id, so callers
		/// must test the result rather than the index.
		/// </summary>
		public static T Create<T>(out int index) where T : class, new() {
			var type = typeof(T);
			SkirmishEventObjectPool pool;
			if (_mreg.TryGetValue(type, out pool)) {
                index = pool.id;
				return pool.Pull() as T;
			}
            index = 0;
			return null;
		}

		/// <summary>
		/// The pool is chosen by runtime type, and objects of unregistered types are simply
		/// dropped.
		/// </summary>
		public static void Release<T>(T obj) where T : class {
			if(obj != null) {
				SkirmishEventObjectPool pool;
				if(_mreg.TryGetValue(obj.GetType(), out pool)) {
					pool.Push(obj);
				}
			}
		}
	}
}
