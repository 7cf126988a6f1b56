using System.Collections.Generic;
using ME.Utils;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Holds the runtimes one effect play created. Containers are pooled: each use gets a new local
	/// id, so handles to an earlier use stop matching. A container whose last child is removed
	/// destroys itself.
	/// </summary>
	public class RuntimeContainer : IEffectRuntimeContainer
	{
		private static long _localIdGen;
		private static Stack<RuntimeContainer> _pool = new Stack<RuntimeContainer>();

		private long _localId;
		private IEffectRuntimeContainer _parent;
		private List<IEffectRuntime> _children = new List<IEffectRuntime>();
		private Dictionary<string, int> _tags = new Dictionary<string, int>();
		private float _sizeScale = 1f;
		private float _timeScale = 1f;
		private bool _isDisposed = true;
		private bool _destroying;

		private RuntimeContainer()
		{
		}

		public static RuntimeContainer CreateInstance(IEffectRuntimeContainer parent)
		{
			var inst = _New();
			inst._parent = parent;
			if (parent != null)
			{
				inst._sizeScale = parent.sizeScale;
				inst._timeScale = parent.timeScale;
			}
			return inst;
		}

		public static RuntimeContainer CreateInstance(Activator parent)
		{
			return _New();
		}

		private static RuntimeContainer _New()
		{
			var inst = _pool.Count > 0 ? _pool.Pop() : new RuntimeContainer();
			inst._localId = ++_localIdGen;
			inst._isDisposed = false;
			inst._destroying = false;
			inst._sizeScale = 1f;
			inst._timeScale = 1f;
			return inst;
		}

		/// <summary>
		/// Pooled containers are dropped; live ones are left alone.
		/// </summary>
		public static void OnMemorySuppress(EMemoryDrainType type)
		{
			_pool.Clear();
		}

		/// <summary>
		/// 0 while the container is in the pool.
		/// </summary>
		public long localId
		{
			get { return _localId; }
		}

		public bool isDisposed
		{
			get { return _isDisposed; }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public float sizeScale
		{
			get { return _sizeScale; }
			set
			{
				_sizeScale = value;
				for (int i = 0; i < _children.Count; i++)
				{
					_children[i].sizeScale = value;
				}
			}
		}

		public float timeScale
		{
			get { return _timeScale; }
			set
			{
				_timeScale = value;
				for (int i = 0; i < _children.Count; i++)
				{
					_children[i].timeScale = value;
				}
			}
		}

		public void Add(IEffectRuntime runtime)
		{
			if (runtime != null && !_isDisposed && !_children.Contains(runtime))
			{
				_children.Add(runtime);
			}
		}

		public void Remove(IEffectRuntime runtime)
		{
			if (runtime != null && _children.Remove(runtime))
			{
				if (_children.Count == 0 && !_destroying)
				{
					Destroy();
				}
			}
		}

		public void SetTag(string name, int value)
		{
			if (name != null)
			{
				_tags[name] = value;
			}
		}

		public bool GetTag(string name, out int value)
		{
			value = 0;
			return name != null && _tags.TryGetValue(name, out value);
		}

		/// <summary>
		/// Destroys the children, leaves the parent and returns to the pool.
		/// </summary>
		public void Destroy()
		{
			if (_isDisposed || _destroying)
			{
				return;
			}
			_destroying = true;

			var children = _children.ToArray();
			_children.Clear();
			for (int i = 0; i < children.Length; i++)
			{
				var child = children[i];
				if (child != null && !child.isDisposed)
				{
					child.Destroy();
				}
			}
			_tags.Clear();

			var parent = _parent;
			_parent = null;
			_localId = 0;
			_isDisposed = true;
			_destroying = false;
			if (parent != null)
			{
				parent.Remove(this);
			}
			_pool.Push(this);
		}
	}
}
