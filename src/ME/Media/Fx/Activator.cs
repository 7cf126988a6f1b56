/*
 * Tracks the effects started on one owner. Play loads an effect definition by id and lets
 * EffectRoot.CreateRuntime build a runtime, which is registered back through Add as an
 * EffectHandle. Play then trims older copies of that effect down to its limit. Handles sit in a
 * linked list, oldest first, and tags in the Properties table gate tagged effect parts until Clear
 * resets them.
 */
using System;
using System.Collections.Generic;
using ME.Entity;
using ME.Utils;
using UnityEngine;

namespace ME.Media.Fx
{
	public class Activator
	{
		private Properties _properties;
		/// <summary>
		/// NewId pre-increments, so a fresh counter hands out 1, 2, 3… and does not start at 0, the
		/// value EffectHandle treats as invalid.
		/// </summary>
		private long                _localIdGen;

		private LinkedList<EffectHandle> _children = new LinkedList<EffectHandle>();

		public Activator()
		{
			_properties = new Properties();
		}

		public int size
		{
			get { return _children.Count; }
		}

		public bool isDisposed
		{
			get { return false; }
		}

		public long NewId()
		{
			return ++_localIdGen;
		}

		public void Clear()
		{
			_DestroyChildren();
			_properties.Clear();
		}

		private void _DestroyChildren()
		{
			int size = _children.Count;
			if (size > 0)
			{
				var children = new EffectHandle[size];

				// The list is emptied before any handle is cleared, so the loop works on a
				// snapshot rather than the live list.
				_children.CopyTo(children, 0);
				_children.Clear();

				for (int i = 0; i < size; i++)
				{
					children[i].Clear();
				}
			}
		}

		public void SetTag(string name, int value)
		{
			if (name != null)
			{
				_properties.SetInteger(name, value);
			}
		}

		public bool GetTag(string name, out int value)
		{
			value = 0;
			return name != null &&  _properties.TryGetInteger(name, out value);
		}

		public EffectHandle Play(int id, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			if (Application.isPlaying && id != 0)
			{
				var effect = GameData.LoadEffect(id);
				if (effect != null)
				{
					// CreateRuntime has already appended the new handle through Add, so the trim
					// below counts this new effect toward the limit.
					var clone = effect.CreateRuntime(this, who_s, who_r);
					if (clone.isValid)
					{
						int limit = effect.limit;
						if (limit > 0)
						{
							_TrimEffect(effect, limit);
						}
						return clone;
					}
				}
			}
			return EffectHandle.Empty;
		}

		public EffectHandle Play(int id, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			if (Application.isPlaying && id != 0)
			{
				var effect = GameData.LoadEffect(id);
				if (effect != null)
				{
					var clone = effect.CreateRuntime(this, pos2d_s, who_r);
					if (clone.isValid)
					{
						int limit = effect.limit;
						if (limit > 0)
						{
							_TrimEffect(effect, limit);
						}
						return clone;
					}
				}
			}
			return EffectHandle.Empty;
		}
		
		public EffectHandle Play(int id, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			if (Application.isPlaying && id != 0)
			{
				var effect = GameData.LoadEffect(id);
				if (effect != null)
				{
					var clone = effect.CreateRuntime(this, pos2d_s, pos2d_r);
					if (clone.isValid)
					{
						int limit = effect.limit;
						if (limit > 0)
						{
							_TrimEffect(effect, limit);
						}
						return clone;
					}
				}
			}
			return EffectHandle.Empty;
		}

		/// <summary>
		/// Walks from newest to oldest, keeping the first limit valid handles with fx's id and
		/// clearing the older ones; stale handles of any id are dropped on the way. Example with
		/// limit 2 and four live copies: the two newest pass as limit goes 2→1→0, and the two
		/// oldest are cleared and removed.
		/// </summary>
		private void _TrimEffect(EffectRoot fx, int limit)
		{
			int id = fx.id;
			LinkedListNode<EffectHandle> previous;
			for (var node = _children.Last; node != null; node = previous)
			{
				var current = node.Value;
				previous = node.Previous;
				if (!current.isValid)
				{
					_children.Remove(node);
					continue;
				}

				if (current.id == id)
				{
					if (limit <= 0)
					{
						current.Clear();
						_children.Remove(node);
					}
					else
					{
						limit--;
					}
				}
			}
		}

		private void _TrimEffect()
		{
			LinkedListNode<EffectHandle> previous;
			for (var node = _children.Last; node != null; node = previous)
			{
				var current = node.Value;
				previous = node.Previous;
				if (!current.isValid)
				{
					_children.Remove(node);
				}
			}
		}

		/// <summary>
		/// Only the oldest copy with this id stops, because the walk starts at First and breaks on
		/// the first match.
		/// </summary>
		public void Stop(int id)
		{
			if (Application.isPlaying && id != 0)
			{
				for (var node = _children.First; node != null; node = node.Next)
				{
					var current = node.Value;
					if (current.id == id)
					{
						_children.Remove(node);
						current.Clear();
						break;
					}
				}
			}
		}

		public EffectHandle Add(int id, RuntimeContainer runtime)
		{
			var handle = new EffectHandle(id, runtime);
			_children.AddLast(handle);
			return handle;
		}

		public void OnMemorySuppress(EMemoryDrainType type)
		{
			_TrimEffect();
		}
	}
}
