/*
 * Names nine integer codes, 0 through 8 with no gaps, that protobuf-net and XmlSerializer both
 * read and write. Each member's ProtoEnum Name and XmlEnum text repeat its identifier exactly, and
 * the type name is fixed by the contract attributes.
 */
namespace pelvavio
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Xml.Serialization;
	using global::System.Collections;
	using global::System.Xml.Schema;
	using global::ProtoBuf;
	using global::System.Collections.Generic;

	[global::ProtoBuf.ProtoContractAttribute(Name="BehaviourColor")]
	[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="BehaviourColor")]
	public enum BehaviourColor
	{

			/// <summary>
			/// There is no None member, so 0, the value of default(BehaviourColor) and of any
			/// unassigned field, is this member. Comparing with zero cannot tell an unset value
			/// from an explicit Citrine.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Citrine", Value=0)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Citrine")]
			enmBehaviourColor_Citrine = 0,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Garnet", Value=1)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Garnet")]
			enmBehaviourColor_Garnet = 1,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Ruby", Value=2)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Ruby")]
			enmBehaviourColor_Ruby = 2,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Emerald", Value=3)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Emerald")]
			enmBehaviourColor_Emerald = 3,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Crystal", Value=4)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Crystal")]
			enmBehaviourColor_Crystal = 4,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Amethyst", Value=5)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Amethyst")]
			enmBehaviourColor_Amethyst = 5,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Beryl", Value=6)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Beryl")]
			enmBehaviourColor_Beryl = 6,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Jade", Value=7)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Jade")]
			enmBehaviourColor_Jade = 7,
			/// <summary>
			/// The text Saphhire is the serialized name in both formats, so stored XML must use
			/// this exact spelling; 8 is the highest value.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmBehaviourColor_Saphhire", Value=8)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmBehaviourColor_Saphhire")]
			enmBehaviourColor_Saphhire = 8,
	}

}
