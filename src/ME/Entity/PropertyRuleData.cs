/*
 * Describes a property rule that is serialized both as XML attributes and as protobuf. The type
 * enum goes to XML through typeXml but to protobuf directly under tag 1, and mode has no XML form.
 * Clone and CloneAsAttr copy the rule's values into a new rule or into a battle attribute record.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using ProtoBuf;
using pelvavio;
using pelvavio.battle;

namespace ME.Entity
{
	[Serializable]
	[ProtoContract]
	public class PropertyRuleData
	{
		[XmlIgnore]
		[ProtoMember(1)]
		public EPropertyRuleType type;

		[ProtoMember(2)]
		[XmlAttribute("x")]
		public int x;
		[ProtoMember(3)]
		[XmlAttribute("y")]
		public int y;

		[XmlAttribute("type")]
		public int typeXml { get { return (int)type; } set { type = (EPropertyRuleType)value; } }

		[ProtoMember(4)]
		[XmlAttribute("id")]
		public int id;

		/// <summary>
		/// Proto tag 5, after id's 4.
		/// </summary>
		[ProtoMember(5)]
		[XmlIgnore]
		public ERuleMode mode;

		public bool isFixed
		{
			get { return mode == ERuleMode.Fixed; }
		}

		/// <summary>
		/// Copies type, x, y and mode; id stays at its default of 0 in the copy.
		/// </summary>
		public PropertyRuleData Clone()
		{
			PropertyRuleData data = new PropertyRuleData();
			data.type = type;
			data.x = x;
			data.y = y;
			data.mode = mode;
			return data;
		}

		/// <summary>
		/// Carries over only type (as an int), x and y; mode and id are not transferred.
		/// </summary>
		public ClientBattleEquipAttr CloneAsAttr()
		{
			ClientBattleEquipAttr attr = new ClientBattleEquipAttr();
			attr.type = (int)type;
			attr.x = x;
			attr.y = y;
			return attr;
		}

		public override string ToString()
		{
			return string.Format("RULE type={0} x={1} y={2} fixed={3}", type, x, y, mode);
		}
	}

    /// <summary>
    /// Adds a proto reference to a rule. Clone returns a plain PropertyRuleData, so proto does not
    /// carry over.
    /// </summary>
    public class PropertyRuleGenData : PropertyRuleData
    {
        public PropertyRuleProto proto;
    }
}
