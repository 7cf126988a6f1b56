/*
 * Composite effect entries. EffectGroup instantiates every child entry into one new
 * RuntimeContainer and attaches that container to the parent only when at least one child landed
 * in it. EffectGroupSelect instead hands the parent to a single randomly chosen child. Both first
 * run an optional tag check, so a tagged group fires at most once per parent while the tag stays
 * set there.
 */
using System.Collections.Generic;
using ME.Entity;
using UnityEngine;

namespace ME.Media.Fx
{
	public class EffectGroup : IEffectEntry, IEffectGroup
	{
		/// <summary>
		/// Tag name checked on the parent; null turns the check off, so the group runs on every
		/// call.
		/// </summary>
		protected string                _tag;

		protected List<IEffectEntry> _entries;

		public EffectGroup() : this(null)
		{
		}

		public EffectGroup(string tag)
		{
			_tag      = tag;
			_entries  = new List<IEffectEntry>(2);
		}
		
		public void Add(IEffectEntry entry)
		{
			_entries.Add(entry);
		}

		/// <summary>
		/// Returns false when the parent already holds the tag; otherwise records it with value 0
		/// and returns true. The tag is recorded before any entry runs, so it stays set even if the
		/// group then produces nothing.
		/// </summary>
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

		public virtual IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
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
						// Return values are ignored: a child counts only if it registers itself
						// with runtime, as EffectGroup and EffectRoot do through parent.Add.
						entry?.Instantiate(runtime, who_s, who_r);
					}
					if (runtime.childCount > 0)
					{
						parent.Add(runtime);
						return runtime;
					}
					// An empty container is destroyed rather than attached to the parent.
					runtime.Destroy();
				}
			}
			return null;
		}

		public virtual IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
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
		
		public virtual IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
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
	}

	public class EffectGroupSelect : EffectGroup
	{
		/// <summary>
		/// Chains to EffectGroup(), so _tag is null and the tag check always passes.
		/// </summary>
		public EffectGroupSelect()
		{
		}

		public override IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				var count = _entries.Count;
				if (count > 0)
				{
					// Random.Range with int arguments excludes the upper bound, so with 3 entries
					// the index is 0, 1 or 2.
					var entry = _entries[Random.Range(0, count)];
					// The chosen entry goes straight into parent; no wrapper container is created.
					return entry?.Instantiate(parent, who_s, who_r);
				}
			}
			return null;
		}

		public override IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var entry = _entries[Random.Range(0, count)];
					return entry?.Instantiate(parent, pos2d_s, who_r);
				}
			}
			return null;
		}

		public override IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			if (_SetTag(parent))
			{
				int count = _entries.Count;
				if (count > 0)
				{
					var entry = _entries[Random.Range(0, count)];
					return entry?.Instantiate(parent, pos2d_s, pos2d_r);
				}
			}
			return null;
		}
	}
}
