/*
 * Defines battle data contracts that protobuf-net writes as protobuf, XmlSerializer writes as XML
 * and Unity stores through its own serializer, all reading the same private fields. Each public
 * property simply passes through to one backing field, so all three serializers see the same
 * values, and there is no validation or derived state. ClientBattlePlayer is nested twice inside
 * ClientBattleDigest and once inside MessageMatchPlayerNoti, so changing its tags changes all
 * three wire layouts. The message classes pair a request that holds only its kBattle id with a
 * notification that adds a payload.
 */
namespace pelvavio.battle{
	using System;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using System.ComponentModel;
	using ProtoBuf;
	using Debugger = UnityEngine.Debug;
	using UnityEngine;
	

	/// <summary>
	/// Describes one battle side as a flat record of scalars, strings, lists and one nested hero.
	/// Wire tags 1 to 19 sit in the ProtoMember attributes, and the XML Order values repeat them,
	/// so a new field needs an unused number in both. Renumbering an existing tag makes old
	/// payloads load into the wrong member or be kept aside as unknown data.
	/// </summary>
	[Serializable]
	[XmlTypeAttribute(TypeName = "ClientBattlePlayer")]
	[ProtoContract(Name = "ClientBattlePlayer")]
	public class ClientBattlePlayer: global::ProtoBuf.IExtensible{


		/// <summary>
		/// Field initializers match the DefaultValue attributes on the properties. protobuf-net
		/// skips writing a non-required member whose value equals its DefaultValue, and a member
		/// missing from the payload keeps its initializer. So a cups of 0 costs no bytes yet still
		/// reads back as 0. Changing one side without the other makes default values come back
		/// different after a round trip.
		/// </summary>
		[SerializeField]
		int _charid = (int)0;
		[SerializeField]
		string _name = string.Empty;
		[SerializeField]
		int _cups = (int)0;
		[SerializeField]
		int _exskill = (int)0;
		[SerializeField]
		int _sceneid = (int)0;
		[SerializeField]
		string _pattern = string.Empty;
		/// <summary>
		/// Repeated members carry no DefaultValue and start as empty lists, so a fresh or
		/// deserialized instance has a non-null list even when the payload holds no entries, and
		/// protobuf-net adds decoded items into that list. The setter stores whatever it is given,
		/// null included.
		/// </summary>
		[SerializeField]
		List<int > _skills = new List<int >();
		/// <summary>
		/// A nested message that starts as null. protobuf-net writes nothing for a null reference,
		/// so a reader gets null back when the sender left it unset.
		/// </summary>
		[SerializeField]
		ClientBattleHero _hero = null;
		/// <summary>
		/// Integers here use TwosComplement, a plain varint with no zigzag step, so a negative
		/// changecups such as -5 takes ten bytes on the wire while 5 takes one.
		/// </summary>
		[SerializeField]
		int _changecups = (int)0;
		[SerializeField]
		bool _hasshield = (bool)false;
		[SerializeField]
		int _position = (int)0;
		[SerializeField]
		List<ClientKeyValue > _resources = new List<ClientKeyValue >();
		[SerializeField]
		List<ClientEnemyBoss > _bosses = new List<ClientEnemyBoss >();
		[SerializeField]
		List<ClientKeyValue > _tech = new List<ClientKeyValue >();
		[SerializeField]
		int _color = (int)0;
		[SerializeField]
		List<int > _groupid = new List<int >();
		[SerializeField]
		int _novelfragment = (int)0;
		[SerializeField]
		string _led = string.Empty;
		[SerializeField]
		List<ClientKeyValue > _equipid = new List<ClientKeyValue >();
		/// <summary>
		/// Holds fields whose tag numbers this class does not declare. protobuf-net keeps them here
		/// on read so they are written back out rather than dropped.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

		// [charid : int32 = 0]
		[ProtoMember(1, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("charid",Order=1)]
		[DefaultValue((int)0)]
		public int charid
		{
			get { return this._charid; }
			set { this._charid = value; }
		}

		// [name : string = ]
		[ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("name",Order=2)]
		[DefaultValue("")]
		public string name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		// [cups : int32 = 0]
		[ProtoMember(3, IsRequired = false, Name=@"cups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("cups",Order=3)]
		[DefaultValue((int)0)]
		public int cups
		{
			get { return this._cups; }
			set { this._cups = value; }
		}

		// [exskill : int32 = 0]
		[ProtoMember(4, IsRequired = false, Name=@"exskill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("exskill",Order=4)]
		[DefaultValue((int)0)]
		public int exskill
		{
			get { return this._exskill; }
			set { this._exskill = value; }
		}

		// [sceneid : int32 = 0]
		[ProtoMember(5, IsRequired = false, Name=@"sceneid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("sceneid",Order=5)]
		[DefaultValue((int)0)]
		public int sceneid
		{
			get { return this._sceneid; }
			set { this._sceneid = value; }
		}

		// [pattern : string = ]
		[ProtoMember(6, IsRequired = false, Name=@"pattern", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("pattern",Order=6)]
		[DefaultValue("")]
		public string pattern
		{
			get { return this._pattern; }
			set { this._pattern = value; }
		}

		// [skills : repeated, int32 = 0]
		[ProtoMember(7, Name=@"skills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("skills",Order=7)]
		public List<int > skills
		{
			get { return this._skills; }
			set { this._skills = value; }
		}

		// [hero : ClientBattleHero = null]
		[ProtoMember(8, IsRequired = false, Name=@"hero", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("hero",Order=8)]
		[DefaultValue(null)]
		public ClientBattleHero hero
		{
			get { return this._hero; }
			set { this._hero = value; }
		}

		// [changecups : int32 = 0]
		[ProtoMember(9, IsRequired = false, Name=@"changecups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("changecups",Order=9)]
		[DefaultValue((int)0)]
		public int changecups
		{
			get { return this._changecups; }
			set { this._changecups = value; }
		}

		// [hasshield : bool = False]
		[ProtoMember(10, IsRequired = false, Name=@"hasshield", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("hasshield",Order=10)]
		[DefaultValue((bool)false)]
		public bool hasshield
		{
			get { return this._hasshield; }
			set { this._hasshield = value; }
		}

		// [position : int32 = 0]
		[ProtoMember(11, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("position",Order=11)]
		[DefaultValue((int)0)]
		public int position
		{
			get { return this._position; }
			set { this._position = value; }
		}

		// [resources : repeated, ClientKeyValue = null]
		[ProtoMember(12, Name=@"resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("resources",Order=12)]
		public List<ClientKeyValue > resources
		{
			get { return this._resources; }
			set { this._resources = value; }
		}

		// [bosses : repeated, ClientEnemyBoss = null]
		[ProtoMember(13, Name=@"bosses", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("bosses",Order=13)]
		public List<ClientEnemyBoss > bosses
		{
			get { return this._bosses; }
			set { this._bosses = value; }
		}

		// [tech : repeated, ClientKeyValue = null]
		[ProtoMember(14, Name=@"tech", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("tech",Order=14)]
		public List<ClientKeyValue > tech
		{
			get { return this._tech; }
			set { this._tech = value; }
		}

		// [color : int32 = 0]
		[ProtoMember(15, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("color",Order=15)]
		[DefaultValue((int)0)]
		public int color
		{
			get { return this._color; }
			set { this._color = value; }
		}

		// [groupid : repeated, int32 = 0]
		[ProtoMember(16, Name=@"groupid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("groupid",Order=16)]
		public List<int > groupid
		{
			get { return this._groupid; }
			set { this._groupid = value; }
		}

		// [novelfragment : int32 = 0]
		[ProtoMember(17, IsRequired = false, Name=@"novelfragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("novelfragment",Order=17)]
		[DefaultValue((int)0)]
		public int novelfragment
		{
			get { return this._novelfragment; }
			set { this._novelfragment = value; }
		}

		// [led : string = ]
		[ProtoMember(18, IsRequired = false, Name=@"led", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("led",Order=18)]
		[DefaultValue("")]
		public string led
		{
			get { return this._led; }
			set { this._led = value; }
		}

		// [equipid : repeated, ClientKeyValue = null]
		[ProtoMember(19, Name=@"equipid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("equipid",Order=19)]
		public List<ClientKeyValue > equipid
		{
			get { return this._equipid; }
			set { this._equipid = value; }
		}


		#region ProtoBuf.IExtensible 成员

		/// <summary>
		/// Explicit IExtensible implementation that protobuf-net calls to reach the unknown-field
		/// store. Extensible.GetExtensionObject creates the store through the ref argument only
		/// when createIfMissing is true; otherwise it returns null while nothing has been stored.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// A summary record of one battle. It holds two ClientBattlePlayer snapshots, self and enemy,
	/// next to 64-bit id and start values and several key/value lists, with tags 1 to 16.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "ClientBattleDigest")]
	[XmlTypeAttribute(TypeName = "ClientBattleDigest")]
	public class ClientBattleDigest: global::ProtoBuf.IExtensible{


		[SerializeField]
		int _version = (int)0;
		/// <summary>
		/// battleid is int64, the same type MessageStartBattleNoti uses for its battleid, so a
		/// value taken from that notification fits here without narrowing.
		/// </summary>
		[SerializeField]
		long _battleid = (long)0;
		[SerializeField]
		bool _cheat = (bool)false;
		[SerializeField]
		long _start_time = (long)0;
		[SerializeField]
		int _time = (int)0;
		[SerializeField]
		int _events = (int)0;
		[SerializeField]
		bool _win = (bool)false;
		[SerializeField]
		int _stars = (int)0;
		/// <summary>
		/// self and enemy share the ClientBattlePlayer contract. Each stays null until assigned,
		/// and once set it is encoded as a nested length-prefixed message under tag 9 or 10.
		/// </summary>
		[SerializeField]
		ClientBattlePlayer _self = null;
		[SerializeField]
		ClientBattlePlayer _enemy = null;
		/// <summary>
		/// deadlist holds 64-bit entries, unlike the int32 lists elsewhere. No IsPacked option is
		/// set, so protobuf-net writes each element under its own tag 11.
		/// </summary>
		[SerializeField]
		List<long > _deadlist = new List<long >();
		[SerializeField]
		bool _herodead = (bool)false;
		[SerializeField]
		List<ClientKeyValue > _harry = new List<ClientKeyValue >();
		[SerializeField]
		List<ClientKeyValue > _asset = new List<ClientKeyValue >();
		/// <summary>
		/// type is a plain int32 rather than an enum, so any number passes through both serializers
		/// unchecked.
		/// </summary>
		[SerializeField]
		int _type = (int)0;
		[SerializeField]
		List<ClientKeyValue > _lost = new List<ClientKeyValue >();
		private global::ProtoBuf.IExtension extensionObject;

		// [version : int32 = 0]
		[ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("version",Order=1)]
		[DefaultValue((int)0)]
		public int version
		{
			get { return this._version; }
			set { this._version = value; }
		}

		// [battleid : int64 = 0]
		[ProtoMember(2, IsRequired = false, Name=@"battleid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("battleid",Order=2)]
		[DefaultValue((long)0)]
		public long battleid
		{
			get { return this._battleid; }
			set { this._battleid = value; }
		}

		// [cheat : bool = False]
		[ProtoMember(3, IsRequired = false, Name=@"cheat", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("cheat",Order=3)]
		[DefaultValue((bool)false)]
		public bool cheat
		{
			get { return this._cheat; }
			set { this._cheat = value; }
		}

		// [start_time : int64 = 0]
		[ProtoMember(4, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("start_time",Order=4)]
		[DefaultValue((long)0)]
		public long start_time
		{
			get { return this._start_time; }
			set { this._start_time = value; }
		}

		// [time : int32 = 0]
		[ProtoMember(5, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("time",Order=5)]
		[DefaultValue((int)0)]
		public int time
		{
			get { return this._time; }
			set { this._time = value; }
		}

		// [events : int32 = 0]
		[ProtoMember(6, IsRequired = false, Name=@"events", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("events",Order=6)]
		[DefaultValue((int)0)]
		public int events
		{
			get { return this._events; }
			set { this._events = value; }
		}

		// [win : bool = False]
		[ProtoMember(7, IsRequired = false, Name=@"win", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("win",Order=7)]
		[DefaultValue((bool)false)]
		public bool win
		{
			get { return this._win; }
			set { this._win = value; }
		}

		// [stars : int32 = 0]
		[ProtoMember(8, IsRequired = false, Name=@"stars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("stars",Order=8)]
		[DefaultValue((int)0)]
		public int stars
		{
			get { return this._stars; }
			set { this._stars = value; }
		}

		// [self : ClientBattlePlayer = null]
		[ProtoMember(9, IsRequired = false, Name=@"self", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("self",Order=9)]
		[DefaultValue(null)]
		public ClientBattlePlayer self
		{
			get { return this._self; }
			set { this._self = value; }
		}

		// [enemy : ClientBattlePlayer = null]
		[ProtoMember(10, IsRequired = false, Name=@"enemy", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("enemy",Order=10)]
		[DefaultValue(null)]
		public ClientBattlePlayer enemy
		{
			get { return this._enemy; }
			set { this._enemy = value; }
		}

		// [deadlist : repeated, int64 = 0]
		[ProtoMember(11, Name=@"deadlist", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("deadlist",Order=11)]
		public List<long > deadlist
		{
			get { return this._deadlist; }
			set { this._deadlist = value; }
		}

		// [herodead : bool = False]
		[ProtoMember(12, IsRequired = false, Name=@"herodead", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("herodead",Order=12)]
		[DefaultValue((bool)false)]
		public bool herodead
		{
			get { return this._herodead; }
			set { this._herodead = value; }
		}

		// [harry : repeated, ClientKeyValue = null]
		[ProtoMember(13, Name=@"harry", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("harry",Order=13)]
		public List<ClientKeyValue > harry
		{
			get { return this._harry; }
			set { this._harry = value; }
		}

		// [asset : repeated, ClientKeyValue = null]
		[ProtoMember(14, Name=@"asset", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("asset",Order=14)]
		public List<ClientKeyValue > asset
		{
			get { return this._asset; }
			set { this._asset = value; }
		}

		// [type : int32 = 0]
		[ProtoMember(15, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("type",Order=15)]
		[DefaultValue((int)0)]
		public int type
		{
			get { return this._type; }
			set { this._type = value; }
		}

		// [lost : repeated, ClientKeyValue = null]
		[ProtoMember(16, Name=@"lost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("lost",Order=16)]
		public List<ClientKeyValue > lost
		{
			get { return this._lost; }
			set { this._lost = value; }
		}


		#region ProtoBuf.IExtensible 成员

		/// <summary>
		/// Keeps digest fields with tags outside 1 to 16 alive across a read and rewrite through
		/// this class.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// A flat entry of ints, strings and one long, with tags 1 to 7 and no lists or nested
	/// messages. Every member has a DefaultValue, so a member holding its default is left out of
	/// the protobuf payload.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "ClientRankInfo")]
	[XmlTypeAttribute(TypeName = "ClientRankInfo")]
	public class ClientRankInfo: global::ProtoBuf.IExtensible{


		[SerializeField]
		int _rankid = (int)0;
		[SerializeField]
		int _charid = (int)0;
		[SerializeField]
		int _level = (int)0;
		[SerializeField]
		string _name = string.Empty;
		[SerializeField]
		int _cups = (int)0;
		[SerializeField]
		string _gname = string.Empty;
		/// <summary>
		/// guilduid is the only 64-bit member here. Its zero default is also what a reader gets
		/// when the sender left it out, so an explicit zero cannot be told apart from a missing
		/// one.
		/// </summary>
		[SerializeField]
		long _guilduid = (long)0;
		private global::ProtoBuf.IExtension extensionObject;

		// [rankid : int32 = 0]
		[ProtoMember(1, IsRequired = false, Name=@"rankid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("rankid",Order=1)]
		[DefaultValue((int)0)]
		public int rankid
		{
			get { return this._rankid; }
			set { this._rankid = value; }
		}

		// [charid : int32 = 0]
		[ProtoMember(2, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("charid",Order=2)]
		[DefaultValue((int)0)]
		public int charid
		{
			get { return this._charid; }
			set { this._charid = value; }
		}

		// [level : int32 = 0]
		[ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("level",Order=3)]
		[DefaultValue((int)0)]
		public int level
		{
			get { return this._level; }
			set { this._level = value; }
		}

		// [name : string = ]
		[ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("name",Order=4)]
		[DefaultValue("")]
		public string name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		// [cups : int32 = 0]
		[ProtoMember(5, IsRequired = false, Name=@"cups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("cups",Order=5)]
		[DefaultValue((int)0)]
		public int cups
		{
			get { return this._cups; }
			set { this._cups = value; }
		}

		// [gname : string = ]
		[ProtoMember(6, IsRequired = false, Name=@"gname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("gname",Order=6)]
		[DefaultValue("")]
		public string gname
		{
			get { return this._gname; }
			set { this._gname = value; }
		}

		// [guilduid : int64 = 0]
		[ProtoMember(7, IsRequired = false, Name=@"guilduid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("guilduid",Order=7)]
		[DefaultValue((long)0)]
		public long guilduid
		{
			get { return this._guilduid; }
			set { this._guilduid = value; }
		}


		#region ProtoBuf.IExtensible 成员

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// Carries nothing but its kBattle id, so the type of the message is its whole content.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "MessageMatchPlayerReq")]
	[XmlTypeAttribute(TypeName = "MessageMatchPlayerReq")]
	public class MessageMatchPlayerReq: global::ProtoBuf.IExtensible{


		/// <summary>
		/// The id initializer equals its DefaultValue, so protobuf-net writes no bytes for an
		/// unchanged id and the reader rebuilds the same constant from the initializer. An empty
		/// payload therefore deserializes to a complete request. The enum is encoded as its integer
		/// value.
		/// </summary>
		[SerializeField]
		kBattle _id = kBattle.kMessageBattle_MatchPlayer_C;
		private global::ProtoBuf.IExtension extensionObject;

		// [id : kBattle = kBattle.kMessageBattle_MatchPlayer_C]
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("id",Order=1)]
		[DefaultValue(kBattle.kMessageBattle_MatchPlayer_C)]
		public kBattle id
		{
			get { return this._id; }
			set { this._id = value; }
		}


		#region ProtoBuf.IExtensible 成员

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// Holds its own kBattle id, kMessageBattle_MatchPlayer_S, together with a ClientBattlePlayer
	/// snapshot, one int and one ClientKeyValue.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "MessageMatchPlayerNoti")]
	[XmlTypeAttribute(TypeName = "MessageMatchPlayerNoti")]
	public class MessageMatchPlayerNoti: global::ProtoBuf.IExtensible{


		[SerializeField]
		kBattle _id = kBattle.kMessageBattle_MatchPlayer_S;
		[SerializeField]
		ClientBattlePlayer _battleinfo = null;
		[SerializeField]
		int _equippart = (int)0;
		/// <summary>
		/// A single nested ClientKeyValue rather than a list. It stays null unless the payload
		/// contains tag 4.
		/// </summary>
		[SerializeField]
		ClientKeyValue _mainmaterial = null;
		private global::ProtoBuf.IExtension extensionObject;

		// [id : kBattle = kBattle.kMessageBattle_MatchPlayer_S]
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("id",Order=1)]
		[DefaultValue(kBattle.kMessageBattle_MatchPlayer_S)]
		public kBattle id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		// [battleinfo : ClientBattlePlayer = null]
		[ProtoMember(2, IsRequired = false, Name=@"battleinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("battleinfo",Order=2)]
		[DefaultValue(null)]
		public ClientBattlePlayer battleinfo
		{
			get { return this._battleinfo; }
			set { this._battleinfo = value; }
		}

		// [equippart : int32 = 0]
		[ProtoMember(3, IsRequired = false, Name=@"equippart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("equippart",Order=3)]
		[DefaultValue((int)0)]
		public int equippart
		{
			get { return this._equippart; }
			set { this._equippart = value; }
		}

		// [mainmaterial : ClientKeyValue = null]
		[ProtoMember(4, IsRequired = false, Name=@"mainmaterial", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[XmlElement("mainmaterial",Order=4)]
		[DefaultValue(null)]
		public ClientKeyValue mainmaterial
		{
			get { return this._mainmaterial; }
			set { this._mainmaterial = value; }
		}


		#region ProtoBuf.IExtensible 成员

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// Like MessageMatchPlayerReq, it holds only an id, here defaulting to
	/// kMessageBattle_StartBattle_C. The XML and ProtoContract attributes are listed in a different
	/// order than in the neighbouring classes, which changes nothing because C# attribute order
	/// carries no meaning.
	/// </summary>
	[Serializable]
	[XmlTypeAttribute(TypeName = "MessageStartBattleReq")]
	[ProtoContract(Name = "MessageStartBattleReq")]
	public class MessageStartBattleReq: global::ProtoBuf.IExtensible{


		[SerializeField]
		kBattle _id = kBattle.kMessageBattle_StartBattle_C;
		private global::ProtoBuf.IExtension extensionObject;

		// [id : kBattle = kBattle.kMessageBattle_StartBattle_C]
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("id",Order=1)]
		[DefaultValue(kBattle.kMessageBattle_StartBattle_C)]
		public kBattle id
		{
			get { return this._id; }
			set { this._id = value; }
		}


		#region ProtoBuf.IExtensible 成员

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}


	/// <summary>
	/// Pairs the kMessageBattle_StartBattle_S id with a 64-bit battleid.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "MessageStartBattleNoti")]
	[XmlTypeAttribute(TypeName = "MessageStartBattleNoti")]
	public class MessageStartBattleNoti: global::ProtoBuf.IExtensible{


		[SerializeField]
		kBattle _id = kBattle.kMessageBattle_StartBattle_S;
		/// <summary>
		/// A battleid of 0 is the default and is not written, so a reader cannot tell an explicit 0
		/// from a notification that carried no id.
		/// </summary>
		[SerializeField]
		long _battleid = (long)0;
		private global::ProtoBuf.IExtension extensionObject;

		// [id : kBattle = kBattle.kMessageBattle_StartBattle_S]
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("id",Order=1)]
		[DefaultValue(kBattle.kMessageBattle_StartBattle_S)]
		public kBattle id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		// [battleid : int64 = 0]
		[ProtoMember(2, IsRequired = false, Name=@"battleid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[XmlElement("battleid",Order=2)]
		[DefaultValue((long)0)]
		public long battleid
		{
			get { return this._battleid; }
			set { this._battleid = value; }
		}


		#region ProtoBuf.IExtensible 成员

		/// <summary>
		/// Each instance owns its own extension store, so unknown data read into one message is
		/// never shared with another.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#endregion


	}

}
