/*
 * Defines id-and-name records that serialize to XML attributes and protobuf fields, plus an
 * in-memory set of them keyed by id. IdObjectSet loads its contents through Deserialize helpers
 * from a path, text, binary or JSON. Each load replaces the whole set through the dataSet setter,
 * after which the set offers lookup, iteration and edits by id. IdObjectWithProperties adds a
 * property bag that XML stores as a converted array.
 */
using System;
using System.Collections.Generic;
using ME.Data;
using ME.Utils;
using ME.Utils.Xml;
using System.Xml.Serialization;
using ProtoBuf;
using LuaInterface;

namespace ME.Data{

	/// <summary>
	/// Protobuf tag 3 lets ItemBaseData instances serialize through the base type. Tags 1 and 2 are
	/// the base fields.
	/// </summary>
	[LuaBind]
	[Serializable, ProtoContract]
	[ProtoInclude(3, typeof(ME.Entity.ItemBaseData))]
	public class IdObject{
		[XmlAttribute][ProtoMember(1)]
		public int id;
		[XmlAttribute][ProtoMember(2)]
		public string name;
	}

	public class IdObjectSet<T> where T : IdObject, new()
	{
		
		public IdObjectSet(string path){
			_path = path;
		}
			
		private string _path;
		public int size{
			get{return _set.Count;}
		}

		public string path{
			get{return _path;}
		}

		private Dictionary<int, T> _set = new Dictionary<int, T>();

		/// <summary>
		/// Each Open variant replaces all current entries and returns this for chaining.
		/// </summary>
		public virtual IdObjectSet<T> Open()
		{
			dataSet = Deserialize.FromCachedAsset<T[]>(_path, "root");
			return this;
		}

		public virtual IdObjectSet<T> OpenByString(string text)
		{
			dataSet = Deserialize.FromString<T[]>(text, "root");
			return this;
		}

		public virtual IdObjectSet<T> OpenByBinary()
		{
			dataSet = Deserialize.FromBinary<T[]>(_path);
			return this;
		}

		public virtual IdObjectSet<T> OpenByBinary(byte[] bytes)
		{
			dataSet = Deserialize.FromBinary<T[]>(bytes);
			return this;
		}

		public virtual IdObjectSet<T> OpenByJson()
		{
			dataSet = Deserialize.FromCachedJsonAsset<T>(_path);
			return this;
		}

		public virtual IdObjectSet<T> OpenByJson(string text)
		{
			dataSet = Deserialize.FromJson<T>(text);
			return this;
		}

		public void ForEach(Action<T> cb)
		{
			foreach(var kv in _set)
			{
				cb(kv.Value);
			}
		}

		/// <summary>
		/// Stops at the first item for which cb returns true. The order follows dictionary
		/// enumeration.
		/// </summary>
		public void ForEach(Func<T, bool> cb)
		{
			foreach(var kv in _set)
			{
				if(cb(kv.Value))	
					break;
			}
		}

		/// <summary>
		/// Re-keys data from its current id to id. Fails if id is already taken or data.id is not
		/// in the set; otherwise data.id is updated too.
		/// </summary>
		public bool Update(T data, int id)
		{
			if (_set.ContainsKey(id) || !_set.ContainsKey(data.id)) return false;
			_set.Remove(data.id);
			data.id = id;
			_set.Add(id, data);
			return true;
		}

		/// <summary>
		/// Returns whichever entry dictionary enumeration yields first, or null when the set is
		/// empty.
		/// </summary>
		public T GetValue()
		{
			foreach(var v in _set)
			{
				return v.Value;
			}
			return (T)(object)null;
		}

		public T GetValue(int id)
		{
			T item = (T)(object)null;
			// AddValue never stores id 0, so this returns null without a lookup.
			if(id == 0) return item;
			_set.TryGetValue(id, out item);
			return item;
		}

		public bool AddValue(T data)
		{
			if (data == null) return false;
			if (data.id == 0 || _set.ContainsKey(data.id))
				return false;
			_set[data.id] = data;
			return true;
		}


		public bool AddValue(int index, T data)
		{
			if (data == null) return false;
			if (data.id == 0 || _set.ContainsKey(data.id))
				return false;
			_set[data.id] = data;
			return true;
		}

		public bool Delete(int name)
		{
			return _set.Remove(name);
		}

		public void Clear()
		{
			_set.Clear();
		}

		/// <summary>
		/// The getter returns a new array, or null rather than an empty array when the set is
		/// empty. The setter clears first and then adds by id, with later duplicates overwriting
		/// earlier ones. Unlike AddValue, it accepts id 0.
		/// </summary>
		public T[] dataSet{
			get{
				if (_set.Count != 0)
				{
					T[] array = new T[_set.Count];
					_set.Values.CopyTo(array, 0);
					return array;
				}
				return null;
			}
			set{
				Clear();
				if(value != null) foreach(var d in value)
				{
					_set[d.id] = d;
				}
			}

		}
	}

	public class IdObjectWithProperties : IdObject
	{

		[XmlIgnore]
		public Properties properties;
		/// <summary>
		/// Only this converted props/prop array is written to XML. Each get builds it from
		/// properties, and each set rebuilds properties.
		/// </summary>
		[XmlArray("props"), XmlArrayItem("prop")]
		public PropertySave[] propertiesXml
		{
			get{return PropertySave.Convert(properties);}
			set{properties = PropertiesWrap.ConvertProperties(value);}
		}
	}
}
