/*
 * Top-level effect definition with an id and a per-activator instance limit. Its Instantiate
 * overloads behave like EffectGroup: an optional tag check, then every entry is built into a fresh
 * RuntimeContainer, which is attached to the parent only if it got children. CreateRuntime does
 * the same for an Activator but registers the container through Activator.Add. That wraps it in an
 * EffectHandle carrying this id, which Activator.Play uses when trimming to the limit.
 */
using System.Collections.Generic;
using ME.Entity;
using UnityEngine;

namespace ME.Media.Fx
{
	public class EffectRoot : IEffectGroup
	{
		private int _id;
		/// <summary>
		/// Maximum number of live copies an Activator keeps for this id. Zero or less turns
		/// trimming off, since Play only trims for positive values.
		/// </summary>
		private int _limit;

		/// <summary>
		/// Tag name for the once-per-parent check; null lets every call through.
		/// </summary>
		protected string                _tag;

		protected List<IEffectEntry> _entries;

		public EffectRoot(int id, string name, string tag, int limit)
		{
			_id       = id;
			_tag      = tag;
			_limit    = limit;
			_entries  = new List<IEffectEntry>(2);
		}

		public int id
		{
			get { return _id; }
		}

		public int limit
		{
			get { return _limit; }
		}

		public void Add(IEffectEntry entry)
		{
			_entries.Add(entry);
		}

		protected bool _SetTag(IEffectRuntimeContainer parent)
		{
			if (_tag != null)
			{
				int value;
				if (parent.GetTag(_tag, out value))
				{
					return false;
				}
				parent.SetTag(_tag, 0);
			}	
			return true;
		}

		/// <summary>
		/// Same once-per-parent rule as the other overload, with the tag kept in the Activator's
		/// properties, so it stays set until Activator.Clear empties them.
		/// </summary>
		protected bool _SetTag(Activator parent)
		{
			if (_tag != null)
			{
				int value;
				if (parent.GetTag(_tag, out value))
				{
					return false;
				}
				parent.SetTag(_tag, 0);
			}	
			return true;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, pos2d_s, who_r);
					}
					if (runtime.childCount > 0)
					{
						parent.Add(runtime);
						return runtime;
					}
					runtime.Destroy();
				}
			}
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				var count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, who_s, who_r);
					}
					if (runtime.childCount > 0)
					{
						parent.Add(runtime);
						return runtime;
					}
					runtime.Destroy();
				}
			}
			return null;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, pos2d_s, pos2d_r);
					}
					if (runtime.childCount > 0)
					{
						parent.Add(runtime);
						return runtime;
					}
					runtime.Destroy();
				}
			}
			return null;
		}




		public EffectHandle CreateRuntime(Activator parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				var count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, who_s, who_r);
					}
					if (runtime.childCount > 0)
					{
						// Activator.Add appends the handle to its list under this effect's id,
						// which is what Play's trim and Stop match on.
						return parent.Add(_id, runtime);
					}
					// A container with no children is destroyed, and the caller gets
					// EffectHandle.Empty, which Play treats as a failed start.
					runtime.Destroy();
				}
			}
			return EffectHandle.Empty;
		}

		public EffectHandle CreateRuntime(Activator parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, pos2d_s, who_r);
					}
					if (runtime.childCount > 0)
					{
						return parent.Add(_id, runtime);
					}
					runtime.Destroy();
				}
			}
			return EffectHandle.Empty;
		}
		
		public EffectHandle CreateRuntime(Activator parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var runtime = RuntimeContainer.CreateInstance(parent);
					for (int i = 0; i < count; i++)
					{
						var entry = _entries[i];
						entry?.Instantiate(runtime, pos2d_s, pos2d_r);
					}
					if (runtime.childCount > 0)
					{
						return parent.Add(_id, runtime);
					}
					runtime.Destroy();
				}
			}
			return EffectHandle.Empty;
		}
	}
}
