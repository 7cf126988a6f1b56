/*
 * Pools reusable objects per type. CreateInstance pops a pooled object or builds one through its
 * parameterless constructor, and DeleteInstance pushes an object back into the pool for its
 * runtime type. All pools live in one static dictionary, and a pool is made the first time
 * CreateInstance sees its type. A PoolCapacityAttribute on the type caps how many free objects are
 * kept, and OnMemorySuppress drops every pool with its objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ME {

    public static class ObjectFactory {

        // 缓冲池
        public class ObjectPool {

            PoolCapacityAttribute 	_attribute = null;
            Type 					_type = null;
            List<object> 			_freelist = new List<object>();

            public ObjectPool(Type type) {

                _type = type;

                object[] attrs = _type.GetCustomAttributes(typeof(PoolCapacityAttribute), false);
                if (attrs.Length > 0) {
                    _attribute = attrs[0] as PoolCapacityAttribute;
                }
            }

            public Type type { get { return _type; } }

            public int capacity { get { return _attribute.capacity; } }

            public int size { get { return _freelist.Count; } }

            // 回收
            public void Push(object free) {

                // Without the attribute the free list grows without limit; with capacity 2, a
                // third pushed object is not kept.
                if (_attribute == null || _freelist.Count < _attribute.capacity) {
                    _freelist.Add(free);
                }
            }

            // 使用
            public object Pull() {

                int count = _freelist.Count;

                // An empty pool builds a new object through reflection and returns null if the
                // type has no public parameterless constructor.
                if (count == 0) {

                    ConstructorInfo constructor = _type.GetConstructor(Type.EmptyTypes);
                    if (constructor != null) {
                        return constructor.Invoke(null);
                    } else {
                        return null;
                    }

                } else {

                    // Takes from the end, so the most recently pushed object is reused first.
                    object obj = _freelist[count - 1];
                    _freelist.RemoveAt(count - 1);
                    return obj;
                }
            }
        }

        static Dictionary<Type, ObjectPool> _mreg = new Dictionary<Type, ObjectPool>();

        // only for debug
        public static Dictionary<Type, ObjectPool> register_Internal {
            get { return _mreg; }
        }

        // 建立对象
        public static T CreateInstance<T>() where T : class, new() {

            Type type = typeof(T);

            ObjectPool pool = null;
            if (_mreg.TryGetValue(type, out pool) == false) {

                pool = new ObjectPool(type);
                _mreg.Add(type, pool);
            }

            return pool.Pull() as T;
        }

        // 释放对象
        public static void DeleteInstance<T>(T obj) where T : class {

            if (obj == null) {
                return;
            }

            ObjectPool pool = null;
            // The lookup uses the runtime type, so an object whose type never went through
            // CreateInstance has no pool and is dropped.
            if (_mreg.TryGetValue(obj.GetType(), out pool) == true) {
                pool.Push(obj);
            }
        }

        public static void OnMemorySuppress(EMemoryDrainType type) {
            _mreg.Clear();
        }
    }
}
