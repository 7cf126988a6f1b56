using System;
using ProtoBuf;
using ME.Media.Actor;

namespace ME.Entity
{
	/// <summary>
	/// What every placed entity (soldier, decorator) has: its actor and its footprint on the
	/// grid, size cells plus extend cells around them.
	/// </summary>
	[Serializable, ProtoContract]
	public class EntityData : ME.Data.IdObject
	{
		[System.Xml.Serialization.XmlAttribute, ProtoMember(3)]
		public int actor;
		[System.Xml.Serialization.XmlAttribute, ProtoMember(4)]
		public int size;
		[System.Xml.Serialization.XmlAttribute, ProtoMember(5)]
		public int extend;
		[System.Xml.Serialization.XmlAttribute, ProtoMember(6)]
		public string icon;

		[System.Xml.Serialization.XmlIgnore]
		public float halfSize { get { return size * 0.5f; } }
	}

	/// <summary>
	/// A row of the decorator table (trees, rocks and the like).
	/// </summary>
	[Serializable]
	public class DecoratorData : EntityData
	{
		[System.Xml.Serialization.XmlIgnore]
		public EDecoratorType type;
		[System.Xml.Serialization.XmlAttribute("type")]
		public int typeXml { get { return (int)type; } set { type = (EDecoratorType)value; } }
		[System.Xml.Serialization.XmlIgnore]
		public EDecoratorMode mode;
		[System.Xml.Serialization.XmlAttribute("mode")]
		public int modeXml { get { return (int)mode; } set { mode = (EDecoratorMode)value; } }

		[System.Xml.Serialization.XmlAttribute]
		public int corpse;
		[System.Xml.Serialization.XmlAttribute("f_b")]
		public int born_fx;
		[System.Xml.Serialization.XmlAttribute("f_d")]
		public int die_fx;
		[System.Xml.Serialization.XmlAttribute("Cd")]
		public int code_die;

		public ActorData GetActorData() {
			return GameData.LoadActorData(actor);
		}

		public ActorData GetCorpseActorData() {
			return GameData.LoadActorData(corpse);
		}
	}
}
