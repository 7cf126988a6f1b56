/*
 * Defines data contracts for battle-related messages, each serializable in three ways:
 * protobuf-net through ProtoContract and ProtoMember tags, XmlSerializer through XmlType and
 * XmlElement with an Order matching the proto tag, and Unity through SerializeField on the backing
 * fields. Every class holds an id field initialised to its own enum constant, so a fresh instance
 * already carries its message kind. The payload fields sit alongside it, together with an
 * extension store that is created only on demand. No class contains logic: callers fill in
 * properties and pass the object to a serializer.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using pelvavio.game;

namespace pelvavio.battle 
{
	/// <summary>
	/// Carries one int payload beside its id. Field tag 2 must stay stable, because protobuf
	/// identifies members by number rather than by name, so renumbering breaks compatibility with
	/// data that is already encoded.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleReqStartNewEVP")]
	[XmlType(TypeName="MessageBattleReqStartNewEVP")]
	public class MessageBattleReqStartNewEVP: IExtensible
	{
		/// <summary>
		/// The initialiser and DefaultValue agree, so protobuf-net skips writing id while it holds
		/// this constant. A decoded instance still gets that value back from the initialiser,
		/// because the parameterless constructor runs. Changing one without the other makes an
		/// omitted id decode differently.
		/// </summary>
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_ReqStartNewEVP_C;
		[DefaultValue(kBattle.kMessageBattle_ReqStartNewEVP_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _EVPtypeID;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="EVPtypeID", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("EVPtypeID", Order = 2)]
		public int EVPtypeID
		{
			get { return _EVPtypeID; }
			set { _EVPtypeID = value; }
		}
	
		/// <summary>
		/// Holds fields that the contract does not know. protobuf-net keeps unknown tags here on
		/// decode and writes them back on encode, and GetExtensionObject creates the store only
		/// when createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	

	/// <summary>
	/// Same shape as the start request, but its second member is Percent. Only the class name, the
	/// default id and the name of tag 2 differ.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleReqEndNewEVP")]
	[XmlType(TypeName="MessageBattleReqEndNewEVP")]
	public class MessageBattleReqEndNewEVP: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_ReqEndNewEVP_C;
		[DefaultValue(kBattle.kMessageBattle_ReqEndNewEVP_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// TwosComplement writes a plain varint. Percent 50 takes one byte after the tag, while a
		/// negative value such as -1 takes ten, because the int is sign-extended to 64 bits. Zero
		/// matches DefaultValue and is not written at all.
		/// </summary>
		[SerializeField]
		private int _Percent;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="Percent", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("Percent", Order = 2)]
		public int Percent
		{
			get { return _Percent; }
			set { _Percent = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Each element of charids is written as its own tag-2 entry, in list order. The ProtoMember
	/// sets no IsPacked option, so the values are not packed together.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleAddEVPPlayer")]
	[XmlType(TypeName="MessageBattleAddEVPPlayer")]
	public class MessageBattleAddEVPPlayer: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_ReqAddEVPPlayer_C;
		[DefaultValue(kBattle.kMessageBattle_ReqAddEVPPlayer_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Starts as an empty list, so callers can Add without a null check. protobuf-net appends
		/// decoded elements to the existing list, and an empty list writes nothing, so an empty
		/// list and an absent field decode the same.
		/// </summary>
		[SerializeField]
		private List<int> _charids = new List<int>();
		[ProtoMember(2, Name="charids", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("charids", Order = 2)]
		public List<int> charids
		{
			get { return _charids; }
			set { _charids = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same layout as MessageBattleReqGetEVPAward: an id plus an int EVPID at tag 2. The two
	/// classes differ only in their default id constant.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleReqStartFriEVP")]
	[XmlType(TypeName="MessageBattleReqStartFriEVP")]
	public class MessageBattleReqStartFriEVP: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_ReqStartFriEVP_C;
		[DefaultValue(kBattle.kMessageBattle_ReqStartFriEVP_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _EVPID;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="EVPID", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("EVPID", Order = 2)]
		public int EVPID
		{
			get { return _EVPID; }
			set { _EVPID = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Extends the single-value shape with a third member. Tags 2 and 3 map to XML Order 2 and 3,
	/// which keeps the member order the same on the wire and in XML.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleReqEndFriEVP")]
	[XmlType(TypeName="MessageBattleReqEndFriEVP")]
	public class MessageBattleReqEndFriEVP: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_ReqEndFriEVP_C;
		[DefaultValue(kBattle.kMessageBattle_ReqEndFriEVP_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _EVPID;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="EVPID", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("EVPID", Order = 2)]
		public int EVPID
		{
			get { return _EVPID; }
			set { _EVPID = value; }
		}
	
		[SerializeField]
		private int _Percent;
		[DefaultValue(0)]
		[ProtoMember(3, IsRequired = false, Name="Percent", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("Percent", Order = 3)]
		public int Percent
		{
			get { return _Percent; }
			set { _Percent = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name="MessageBattleReqGetEVPAward")]
	[XmlType(TypeName="MessageBattleReqGetEVPAward")]
	public class MessageBattleReqGetEVPAward: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_GetEVPAward_C;
		[DefaultValue(kBattle.kMessageBattle_GetEVPAward_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _EVPID;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="EVPID", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("EVPID", Order = 2)]
		public int EVPID
		{
			get { return _EVPID; }
			set { _EVPID = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The payload is a list of ClientKeyValue entries, each encoded under tag 2 as a
	/// length-delimited nested message.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageBattleRetGetEVPAward")]
	[XmlType(TypeName="MessageBattleRetGetEVPAward")]
	public class MessageBattleRetGetEVPAward: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_RetEVPAward_S;
		[DefaultValue(kBattle.kMessageBattle_RetEVPAward_S)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// With DataFormat.Default, each element of a list of class type is serialized as its own
		/// sub-message. The list is initialised empty, so award is non-null on a fresh instance.
		/// </summary>
		[SerializeField]
		private List<ClientKeyValue> _award = new List<ClientKeyValue>();
		[ProtoMember(2, Name="award", DataFormat = DataFormat.Default)]
		[XmlElement("award", Order = 2)]
		public List<ClientKeyValue> award
		{
			get { return _award; }
			set { _award = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds two independent int members at tags 2 and 3. Either one, if omitted on the wire,
	/// decodes as 0, so a value of 0 cannot be told apart from one that was never set.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageNonPVPAttackEnemyReq")]
	[XmlType(TypeName="MessageNonPVPAttackEnemyReq")]
	public class MessageNonPVPAttackEnemyReq: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_NonePVPAttackEnemy_C;
		[DefaultValue(kBattle.kMessageBattle_NonePVPAttackEnemy_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _charid;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="charid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("charid", Order = 2)]
		public int charid
		{
			get { return _charid; }
			set { _charid = value; }
		}
	
		[SerializeField]
		private int _starid;
		[DefaultValue(0)]
		[ProtoMember(3, IsRequired = false, Name="starid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("starid", Order = 3)]
		public int starid
		{
			get { return _starid; }
			set { _starid = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The only message here whose payload is a long. battleid uses TwosComplement, so values above
	/// the int range still encode as a single varint of up to ten bytes.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageNonPVPAttackEnemyNoti")]
	[XmlType(TypeName="MessageNonPVPAttackEnemyNoti")]
	public class MessageNonPVPAttackEnemyNoti: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_NonePVPAttackEnemy_S;
		[DefaultValue(kBattle.kMessageBattle_NonePVPAttackEnemy_S)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private long _battleid;
		[DefaultValue(0L)]
		[ProtoMember(2, IsRequired = false, Name="battleid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("battleid", Order = 2)]
		public long battleid
		{
			get { return _battleid; }
			set { _battleid = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Mixes a nested message with raw bytes: digest is encoded as a sub-message and content as a
	/// length-prefixed byte block. Both are left out when null.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageNonPVPAttackEndReq")]
	[XmlType(TypeName="MessageNonPVPAttackEndReq")]
	public class MessageNonPVPAttackEndReq: IExtensible
	{
		[SerializeField]
		private kBattle _id = kBattle.kMessageBattle_NonePVPAttackEnd_C;
		[DefaultValue(kBattle.kMessageBattle_NonePVPAttackEnd_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattle id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Has no initialiser, so digest is null on a fresh instance and after decoding a message
		/// that lacks tag 2. Readers need to check it before use.
		/// </summary>
		[SerializeField]
		private ClientBattleDigest _digest;
		[DefaultValue(null)]
		[ProtoMember(2, IsRequired = false, Name="digest", DataFormat = DataFormat.Default)]
		[XmlElement("digest", Order = 2)]
		public ClientBattleDigest digest
		{
			get { return _digest; }
			set { _digest = value; }
		}
		
		/// <summary>
		/// The bytes are written as they are and protobuf-net does not interpret them. The contract
		/// does not describe their inner layout.
		/// </summary>
		[SerializeField]
		private byte[] _content;
		[DefaultValue(null)]
		[ProtoMember(3, IsRequired = false, Name="content", DataFormat = DataFormat.Default)]
		[XmlElement("content", Order = 3)]
		public byte[] content
		{
			get { return _content; }
			set { _content = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The id of this class is typed kBattleTest, while every other class in this file uses
	/// kBattle.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageTestMatchPlayerReq")]
	[XmlType(TypeName="MessageTestMatchPlayerReq")]
	public class MessageTestMatchPlayerReq : IExtensible
	{
		[SerializeField]
		private kBattleTest _id = kBattleTest.kMessageBattleTest_MatchPlayer_T;
		[DefaultValue(kBattleTest.kMessageBattleTest_MatchPlayer_T)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kBattleTest id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _charid;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="charid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("charid", Order = 2)]
		public int charid
		{
			get { return _charid; }
			set { _charid = value; }
		}
		
		/// <summary>
		/// Starts non-null, so account can be read on a fresh instance without a null check.
		/// </summary>
		[SerializeField]
		private string _account = string.Empty;
		[DefaultValue("")]
		[ProtoMember(3, IsRequired = false, Name="account", DataFormat = DataFormat.Default)]
		[XmlElement("account", Order = 3)]
		public string account
		{
			get { return _account; }
			set { _account = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
