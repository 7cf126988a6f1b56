/*
 * Defines the protobuf-net message contracts for star, boss-mission and store traffic, so that
 * each class maps one-to-one onto a wire message. Every message carries its kind in field 1, `id`,
 * as a kStar or kStore enum. Each backing field starts at the same value its DefaultValue
 * attribute names, so protobuf-net can leave `id` off the wire and the reader still gets it back
 * from the initializer. The same classes also serve XmlSerializer, which reads the public
 * properties, and Unity, which reads the private [SerializeField] fields. Every class also keeps
 * an extension slot, which lets unknown fields survive a read-then-write round trip.
 */
using UnityEngine;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;                     //放于头部


namespace pelvavio.game
{
	#region ProtoBuf serializable classes
	/// <summary>
	/// Message holding a list of ClientBossMissionInfo entries, a MissionLen count and a list of
	/// finished values, tagged by the BossMissionInfo_S id. Nothing here ties MissionLen to
	/// bossmission.Count, so the sender sets each one separately.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageBossMissionInfoNoti")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageBossMissionInfoNoti")]
	[System.Serializable]
	public  class MessageBossMissionInfoNoti : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// Because IsRequired is false and the value equals its DefaultValue, protobuf-net skips
		/// this field when writing. A reader builds the object first, so `_id` already holds the
		/// same enum. If the initializer and the DefaultValue ever differ, a round trip silently
		/// changes the id.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[DefaultValue(kStar.kMessageStar_BossMissionInfo_S)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// SerializeField exposes the private backing field to Unity's serializer. XmlSerializer
		/// and protobuf-net use the attributed property instead, so the three serializers see the
		/// same data through different members.
		/// </summary>
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_BossMissionInfo_S;
		
		/// <summary>
		/// Field 2 is repeated. DataFormat.Default writes each ClientBossMissionInfo as its own
		/// length-delimited entry, and an empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name="bossmission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[System.Xml.Serialization.XmlElement("bossmission", Order = 2)]
		public System.Collections.Generic.List<ClientBossMissionInfo> bossmission
		{
			get { return _bossmission; }
			set { _bossmission = value; }
		}
		/// <summary>
		/// Starting with an empty list keeps the getter non-null after construction. On read,
		/// protobuf-net adds decoded entries to the existing list, so a reused instance keeps its
		/// old entries plus the new ones.
		/// </summary>
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<ClientBossMissionInfo> _bossmission = new System.Collections.Generic.List<ClientBossMissionInfo>();
		
		/// <summary>
		/// An unsigned varint. Zero matches DefaultValue and is omitted, so a count of 0 costs no
		/// bytes, while 300 takes a tag byte plus two varint bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="MissionLen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("MissionLen", Order = 3)]
		[DefaultValue(default(uint))]
		public uint MissionLen
		{
			get { return _MissionLen; }
			set { _MissionLen = value; }
		}
		[UnityEngine.SerializeField]
		private uint _MissionLen;
		
		/// <summary>
		/// Repeated uint without IsPacked, so each element gets its own tag. Three entries such as
		/// 1, 2, 3 become three tag-plus-varint pairs, six bytes in all.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name="finished", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("finished", Order = 4)]
		public System.Collections.Generic.List<uint> finished
		{
			get { return _finished; }
			set { _finished = value; }
		}
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<uint> _finished = new System.Collections.Generic.List<uint>();
		
		/// <summary>
		/// Created lazily by protobuf-net to hold fields with numbers this class doesn't declare,
		/// so they can be written back out unchanged.
		/// </summary>
		private  global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The explicit interface implementation is reachable only through IExtensible.
        /// Extensible.GetExtensionObject returns the stored object, or creates and stores one in
        /// `extensionObject` when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message sending a single MissionID under the FinishBossMission_C id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageFinishBossMission")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageFinishBossMission")]
	[System.Serializable]
	public  class MessageFinishBossMission : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_FinishBossMission_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_FinishBossMission_C;
		
		/// <summary>
		/// A mission ID of 0 equals the DefaultValue and is not written, so the reader cannot tell
		/// 0 apart from an absent field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="MissionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("MissionID", Order = 2)]
		[DefaultValue(default(uint))]
		public uint MissionID
		{
			get { return _MissionID; }
			set { _MissionID = value; }
		}
		[UnityEngine.SerializeField]
		private uint _MissionID;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only the id field. Since `id` matches its default, the encoded message can be zero
	/// bytes long. Its meaning then comes entirely from how the caller frames or routes it, not
	/// from its own contents.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageBuyBossMissionSlot")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageBuyBossMissionSlot")]
	[System.Serializable]
	public  class MessageBuyBossMissionSlot : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_BuyBossMissionSlot_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_BuyBossMissionSlot_C;
		

        /// <summary>
        /// Extension store, as in the other messages: kept so unknown incoming fields are not lost.
        /// </summary>
        private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

    /// <summary>
    /// Message carrying one unsigned bossid under the OpenNewBoss_C id.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name="MessageOpenNewBossReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageOpenNewBossReq")]
	[System.Serializable]
	public  class MessageOpenNewBossReq : global::ProtoBuf.IExtensible
	{
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(kStar.kMessageStar_OpenNewBoss_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_OpenNewBoss_C;
		
		/// <summary>
		/// A uint here. MessageGetSingleBossInfoReq declares its bossid as int. For non-negative
		/// values both encode to the same varint bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="bossid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("bossid", Order = 2)]
		[DefaultValue(default(uint))]
		public uint bossid
		{
			get { return _bossid; }
			set { _bossid = value; }
		}
		[UnityEngine.SerializeField]
		private uint _bossid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message carrying a list of ClientStarProduceInfo under the StarProduceChangeInfo_S id. Here
	/// the backing fields come before their properties. Source order has no effect on the wire,
	/// because the ProtoMember numbers alone fix field identity.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageStarProduceChangeInfoNoti")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageStarProduceChangeInfoNoti")]
	[System.Serializable]
	public  class MessageStarProduceChangeInfoNoti : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Unknown-field store, filled only when incoming data contains field numbers other than 1
		/// and 2.
		/// </summary>
		private  global::ProtoBuf.IExtension extensionObject;
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_StarProduceChangeInfo_S;
		
		[DefaultValue(kStar.kMessageStar_StarProduceChangeInfo_S)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<ClientStarProduceInfo> _produce = new System.Collections.Generic.List<ClientStarProduceInfo>();
		
		/// <summary>
		/// Repeated nested messages in field 2. An empty list produces no bytes, and decoding
		/// appends to whatever `_produce` already holds.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name="produce", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[System.Xml.Serialization.XmlElement("produce", Order = 2)]
		public System.Collections.Generic.List<ClientStarProduceInfo> produce
		{
			get { return _produce; }
			set { _produce = value; }
		}

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message naming one starid under the GetStarProduceStatusChange_C id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageGetStarProduceStatusChangeReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageGetStarProduceStatusChangeReq")]
	[System.Serializable]
	public  class MessageGetStarProduceStatusChangeReq : global::ProtoBuf.IExtensible
	{
		private  global::ProtoBuf.IExtension extensionObject;
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_GetStarProduceStatusChange_C;
		
		[DefaultValue(kStar.kMessageStar_GetStarProduceStatusChange_C)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// Unsigned varint. A starid of 0 is dropped on write and reads back as 0 from the field
		/// initializer.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(uint))]
		[System.Xml.Serialization.XmlElement("starid", Order = 2)]
		public uint starid
		{
			get { return _starid; }
			set { _starid = value; }
		}
		[UnityEngine.SerializeField]
		private uint _starid;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same shape as the other starid messages: the id enum plus an unsigned starid in field 2.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageOpenNewStarReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageOpenNewStarReq")]
	[System.Serializable]
	public  class MessageOpenNewStarReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_OpenNewStar_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_OpenNewStar_C;
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(uint))]
		[System.Xml.Serialization.XmlElement("starid", Order = 2)]
		public uint starid
		{
			get { return _starid; }
			set { _starid = value; }
		}
		[UnityEngine.SerializeField]
		private uint _starid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries a starid under the ResetProduceState_C id. Only the enum value in `id` distinguishes
	/// it from the other starid messages when serialized.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageResetStarStateReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageResetStarStateReq")]
	[System.Serializable]
	public  class MessageResetStarStateReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_ResetProduceState_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_ResetProduceState_C;
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(uint))]
		[System.Xml.Serialization.XmlElement("starid", Order = 2)]
		public uint starid
		{
			get { return _starid; }
			set { _starid = value; }
		}
		[UnityEngine.SerializeField]
		private uint _starid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message pairing the AcceBossMission_C id with an unsigned missionid.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageAccBossMissionReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageAccBossMissionReq")]
	[System.Serializable]
	public  class MessageAccBossMissionReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_AcceBossMission_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_AcceBossMission_C;
		
		/// <summary>
		/// An unsigned varint in field 2. MessageTuhaoFinishBossMission declares its missionid as a
		/// signed int instead.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="missionid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(uint))]
		[System.Xml.Serialization.XmlElement("missionid", Order = 2)]
		public uint missionid
		{
			get { return _missionid; }
			set { _missionid = value; }
		}
		[UnityEngine.SerializeField]
		private uint _missionid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only the id, so its encoded body can be empty, like MessageBuyBossMissionSlot.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageAccScienceUpdateReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageAccScienceUpdateReq")]
	[System.Serializable]
	public  class MessageAccScienceUpdateReq : global::ProtoBuf.IExtensible
	{
		private  global::ProtoBuf.IExtension extensionObject;
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_AcceUpgradeScienceLevel_C;
		
		[DefaultValue(kStar.kMessageStar_AcceUpgradeScienceLevel_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message carrying a signed sceneid under the UnlockStarScene_C id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageUnlockStarSceneReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageUnlockStarSceneReq")]
	[System.Serializable]
	public  class MessageUnlockStarSceneReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_UnlockStarScene_C)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_UnlockStarScene_C;
		
		/// <summary>
		/// A signed int with TwosComplement, so non-negative values are plain varints. A negative
		/// value such as -1 is sign-extended to 64 bits and takes ten varint bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="sceneid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		[System.Xml.Serialization.XmlElement("sceneid", Order = 2)]
		public int sceneid
		{
			get { return _sceneid; }
			set { _sceneid = value; }
		}
		[UnityEngine.SerializeField]
		private int _sceneid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries two signed ints, starid in field 2 and sceneid in field 3. Either one left at 0 is
	/// omitted from the output.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageChangeStarSceneReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageChangeStarSceneReq")]
	[System.Serializable]
	public  class MessageChangeStarSceneReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_ChangeStarScene_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_ChangeStarScene_C;
		
		/// <summary>
		/// Declared as int here, unlike the uint starid in the other star messages. Values 0 and up
		/// produce identical bytes either way.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		[System.Xml.Serialization.XmlElement("starid", Order = 2)]
		public int starid
		{
			get { return _starid; }
			set { _starid = value; }
		}
		[UnityEngine.SerializeField]
		private int _starid;
		
		/// <summary>
		/// Field 3. If starid and sceneid are both 0, only the tag-free empty body remains, since
		/// `id` is also omitted at its default.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="sceneid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		[System.Xml.Serialization.XmlElement("sceneid", Order = 3)]
		public int sceneid
		{
			get { return _sceneid; }
			set { _sceneid = value; }
		}
		[UnityEngine.SerializeField]
		private int _sceneid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only the GetBossMissionInfo_C id and carries no payload fields.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageGetBossMissionInfoReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageGetBossMissionInfoReq")]
	[System.Serializable]
	public  class MessageGetBossMissionInfoReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_GetBossMissionInfo_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_GetBossMissionInfo_C;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message asking by a signed bossid under the GetSingleBossInfo_C id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageGetSingleBossInfoReq")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageGetSingleBossInfoReq")]
	[System.Serializable]
	public  class MessageGetSingleBossInfoReq : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_GetSingleBossInfo_C)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_GetSingleBossInfo_C;
		
		/// <summary>
		/// The XmlElement Order matches the ProtoMember number here, as in every member of this
		/// file. XmlSerializer requires that either all members of a type have an Order or none do.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="bossid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		[System.Xml.Serialization.XmlElement("bossid", Order = 2)]
		public int bossid
		{
			get { return _bossid; }
			set { _bossid = value; }
		}
		[UnityEngine.SerializeField]
		private int _bossid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Message wrapping one nested MonsterInfo under the PushSingleBossInfo_S id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageSingleBossInfoPush")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageSingleBossInfoPush")]
	[System.Serializable]
	public  class MessageSingleBossInfoPush : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_PushSingleBossInfo_S)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_PushSingleBossInfo_S;
		
		/// <summary>
		/// A nested message written length-delimited. While `info` is null it matches
		/// DefaultValue(null) and is skipped, so readers must expect `info` to be null when the
		/// sender left it unset.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[System.Xml.Serialization.XmlElement("info", Order = 2)]
		[DefaultValue(null)]
		public MonsterInfo info
		{
			get { return _info; }
			set { _info = value; }
		}
		/// <summary>
		/// Unlike the list fields, this starts null rather than as an empty instance, so any reader
		/// must null-check before using it.
		/// </summary>
		[UnityEngine.SerializeField]
		private MonsterInfo _info = null;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries a signed missionid under the StartTuhaoBossMission_C id.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="MessageTuhaoFinishBossMission")]   
	[System.Xml.Serialization.XmlTypeAttribute(TypeName= "MessageTuhaoFinishBossMission")]
	[System.Serializable]
	public  class MessageTuhaoFinishBossMission : global::ProtoBuf.IExtensible
	{
		
		[DefaultValue(kStar.kMessageStar_StartTuhaoBossMission_C)]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[System.Xml.Serialization.XmlElement("id", Order = 1)]
		public kStar id
		{
			get { return _id; }
			set { _id = value; }
		}
		[UnityEngine.SerializeField]
		private kStar _id = kStar.kMessageStar_StartTuhaoBossMission_C;
		
		/// <summary>
		/// Signed int with TwosComplement. A negative missionid costs ten bytes on the wire, while
		/// 0 costs none.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="missionid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		[System.Xml.Serialization.XmlElement("missionid", Order = 2)]
		public int missionid
		{
			get { return _missionid; }
			set { _missionid = value; }
		}
		[UnityEngine.SerializeField]
		private int _missionid;
		
		private  global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	

    /// <summary>
    /// Request using the separate kStore enum for its id. Like the other id-only messages, it can
    /// serialize to an empty body.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name="MessageStoreGetAllInfoReq")]   
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageStoreGetAllInfoReq")]
    [System.Serializable]
    public class MessageStoreGetAllInfoReq : global::ProtoBuf.IExtensible
    {
        private  global::ProtoBuf.IExtension extensionObject;
        [UnityEngine.SerializeField]
        private kStore _id = kStore.kMessageStore_GetAllInfo_C;

        [DefaultValue(kStore.kMessageStore_GetAllInfo_C)]
        [System.Xml.Serialization.XmlElement("id", Order = 1)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public kStore id
        {
            get { return _id; }
            set { _id = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// Store entry with four unsigned fields, all marked IsRequired = true and none given a
    /// DefaultValue. Each is always written, so a zero still costs a tag byte plus a one-byte
    /// varint.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = "StoreInfo")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "StoreInfo")]
    [System.Serializable]
    public class StoreInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1. With IsRequired set, an index of 0 is still emitted, unlike the optional uint
        /// fields elsewhere in this file.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.Xml.Serialization.XmlElement("index", Order = 1)]
        public uint index
        {
            get { return _index; }
            set { _index = value; }
        }
        [UnityEngine.SerializeField]
        private uint _index;

        /// <summary>
        /// Field 2, with its XML element name matching the protobuf name `item_id`.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.Xml.Serialization.XmlElement("item_id", Order = 2)]
        public uint item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }
        [UnityEngine.SerializeField]
        private uint _item_id;

        /// <summary>
        /// Field 3. This is a uint, so a count can never be negative on either side.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.Xml.Serialization.XmlElement("count", Order = 3)]
        public uint count
        {
            get { return _count; }
            set { _count = value; }
        }
        [UnityEngine.SerializeField]
        private uint _count;

        /// <summary>
        /// Field 4. As an unsigned varint, a price of 100 encodes in one byte and 200 in two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.Xml.Serialization.XmlElement("price", Order = 4)]
        public uint price
        {
            get { return _price; }
            set { _price = value; }
        }
        [UnityEngine.SerializeField]
        private uint _price;

        /// <summary>
        /// Unknown-field store for StoreInfo, filled on demand by the method below.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// Message returning a list of StoreInfo under the kMessagestore_GetAllInfo_S id.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name="MessageStoreGetAllInfoRet")]   
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageStoreGetAllInfoRet")]
    [System.Serializable]
    public class MessageStoreGetAllInfoRet : global::ProtoBuf.IExtensible
    {
        private  global::ProtoBuf.IExtension extensionObject;
        [UnityEngine.SerializeField]
        private kStore _id = kStore.kMessagestore_GetAllInfo_S;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStore.kMessagestore_GetAllInfo_S)]
        [System.Xml.Serialization.XmlElement("id", Order = 1)]
        public kStore id
        {
            get { return _id; }
            set { _id = value; }
        }
        [UnityEngine.SerializeField]
        private System.Collections.Generic.List<StoreInfo> _infos = new System.Collections.Generic.List<StoreInfo>();

        /// <summary>
        /// Repeated StoreInfo entries in field 2. Each entry always carries all four of its
        /// required fields, so every element costs at least eight bytes inside its length prefix.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = "infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.Xml.Serialization.XmlElement("infos", Order = 2)]
        public System.Collections.Generic.List<StoreInfo> infos
        {
            get { return _infos; }
            set { _infos = value; }
        }
        /// <summary>
        /// Same lazy extension lookup as the other messages, going through the `extensionObject`
        /// field declared at the top of this class.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
 
    }
	#endregion
}
