/*
 * Declares character-related message contracts in the same triple-serializable form as the battle
 * messages, with ids typed kChar. ClientProfessionInfo is a nested record rather than a message:
 * it has no id and appears as list elements inside MessageProfessionInfoNoti. Each record holds a
 * profession, equipment items, skill ids and one extra skill id. MessageEquipSkillReq is the only
 * class with a required member, which changes how its zero value is encoded.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

namespace pelvavio.game 
{
	/// <summary>
	/// Carries nothing but its id. Because that id equals its DefaultValue, a default instance
	/// encodes to zero bytes under protobuf-net.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageDuplicateLoginNoti")]
	[XmlType(TypeName="MessageDuplicateLoginNoti")]
	public class MessageDuplicateLoginNoti: IExtensible
	{
		[SerializeField]
		private kChar _id = kChar.kMessageChar_DuplicateLoginNoti_S;
		[DefaultValue(kChar.kMessageChar_DuplicateLoginNoti_S)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kChar id
		{
			get { return _id; }
			set { _id = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Combines a channel number with a list of ClientKeyValue entries. Channel 0 is omitted on the
	/// wire, so a decoder cannot tell channel 0 from a missing channel.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageAssetChangeNoti")]
	[XmlType(TypeName="MessageAssetChangeNoti")]
	public class MessageAssetChangeNoti: IExtensible
	{
		[SerializeField]
		private kChar _id = kChar.kMessageChar_AssetChangeNoti_S;
		[DefaultValue(kChar.kMessageChar_AssetChangeNoti_S)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kChar id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private int _channel;
		[DefaultValue(0)]
		[ProtoMember(2, IsRequired = false, Name="channel", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("channel", Order = 2)]
		public int channel
		{
			get { return _channel; }
			set { _channel = value; }
		}
		
		[SerializeField]
		private List<ClientKeyValue> _kvs = new List<ClientKeyValue>();
		[ProtoMember(3, Name="kvs", DataFormat = DataFormat.Default)]
		[XmlElement("kvs", Order = 3)]
		public List<ClientKeyValue> kvs
		{
			get { return _kvs; }
			set { _kvs = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has no id member, so its tags start at 1 with profession. It appears as nested list elements
	/// inside MessageProfessionInfoNoti rather than as a top-level message.
	/// </summary>
	[Serializable, ProtoContract(Name="ClientProfessionInfo")]
	[XmlType(TypeName="ClientProfessionInfo")]
	public class ClientProfessionInfo: IExtensible
	{
		/// <summary>
		/// The field has no initialiser, so a fresh instance holds the enum's zero value, while
		/// DefaultValue names enmProfession_None. The value is skipped on the wire only when it
		/// equals that attribute, so the two agree only if enmProfession_None is zero.
		/// </summary>
		[SerializeField]
		private Profession _profession;
		[DefaultValue(Profession.enmProfession_None)]
		[ProtoMember(1, IsRequired = false, Name="profession", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("profession", Order = 1)]
		public Profession profession
		{
			get { return _profession; }
			set { _profession = value; }
		}

		/// <summary>
		/// Each ClientItemInfo is encoded as a nested message, one tag-2 entry per element. skillid
		/// below is a repeated int list, and exskillid is a separate single value.
		/// </summary>
		[SerializeField]
		private List<ClientItemInfo> _equip = new List<ClientItemInfo>();
		[ProtoMember(2, Name="equip", DataFormat = DataFormat.Default)]
		[XmlElement("equip", Order = 2)]
		public List<ClientItemInfo> equip
		{
			get { return _equip; }
			set { _equip = value; }
		}
		
		[SerializeField]
		private List<int> _skillid = new List<int>();
		[ProtoMember(3, Name="skillid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("skillid", Order = 3)]
		public List<int> skillid
		{
			get { return _skillid; }
			set { _skillid = value; }
		}
		
		[SerializeField]
		private int _exskillid;
		[DefaultValue(0)]
		[ProtoMember(4, IsRequired = false, Name="exskillid", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("exskillid", Order = 4)]
		public int exskillid
		{
			get { return _exskillid; }
			set { _exskillid = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The body is only the id, so a default instance encodes to zero bytes, just like
	/// MessageDuplicateLoginNoti.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageGetProfessionInfoReq")]
	[XmlType(TypeName="MessageGetProfessionInfoReq")]
	public class MessageGetProfessionInfoReq: IExtensible
	{
		[SerializeField]
		private kChar _id = kChar.kMessageChar_GetProfessionInfo_C;
		[DefaultValue(kChar.kMessageChar_GetProfessionInfo_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kChar id
		{
			get { return _id; }
			set { _id = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// info nests whole ClientProfessionInfo records, so each element carries its own equip and
	/// skillid lists inside its sub-message.
	/// </summary>
	[Serializable, ProtoContract(Name="MessageProfessionInfoNoti")]
	[XmlType(TypeName="MessageProfessionInfoNoti")]
	public class MessageProfessionInfoNoti: IExtensible
	{
		[SerializeField]
		private kChar _id = kChar.kMessageChar_GetProfessionInfo_S;
		[DefaultValue(kChar.kMessageChar_GetProfessionInfo_S)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kChar id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		[SerializeField]
		private List<ClientProfessionInfo> _info = new List<ClientProfessionInfo>();
		[ProtoMember(2, Name="info", DataFormat = DataFormat.Default)]
		[XmlElement("info", Order = 2)]
		public List<ClientProfessionInfo> info
		{
			get { return _info; }
			set { _info = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name="MessageEquipSkillReq")]
	[XmlType(TypeName="MessageEquipSkillReq")]
	public class MessageEquipSkillReq: IExtensible
	{
		[SerializeField]
		private kChar _id = kChar.kMessageChar_EquipSkill_C;
		[DefaultValue(kChar.kMessageChar_EquipSkill_C)]
		[ProtoMember(1, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("id", Order = 1)]
		public kChar id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// IsRequired = true with no DefaultValue makes protobuf-net always write pos, so pos 0
		/// goes on the wire as tag 2 with value 0 instead of being dropped. The other members here
		/// are still omitted when they are 0.
		/// </summary>
		[SerializeField]
		private int _pos;
		[ProtoMember(2, IsRequired = true, Name="pos", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("pos", Order = 2)]
		public int pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		
		[SerializeField]
		private int _skill;
		[DefaultValue(0)]
		[ProtoMember(3, IsRequired = false, Name="skill", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("skill", Order = 3)]
		public int skill
		{
			get { return _skill; }
			set { _skill = value; }
		}
		
		/// <summary>
		/// Uses the same enum as ClientProfessionInfo.profession, with the same pairing of an
		/// uninitialised field and a DefaultValue of enmProfession_None.
		/// </summary>
		[SerializeField]
		private Profession _profession;
		[DefaultValue(Profession.enmProfession_None)]
		[ProtoMember(4, IsRequired = false, Name="profession", DataFormat = DataFormat.TwosComplement)]
		[XmlElement("profession", Order = 4)]
		public Profession profession
		{
			get { return _profession; }
			set { _profession = value; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
