/*
 * Names two integer codes read and written by protobuf-net and XmlSerializer: 0, the default of
 * any unassigned FuncAlert, and 1.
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

	[global::ProtoBuf.ProtoContractAttribute(Name="FuncAlert")]
	[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="FuncAlert")]
	public enum FuncAlert
	{

			[global::ProtoBuf.ProtoEnumAttribute(Name="enmFuncAlert_None", Value=0)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmFuncAlert_None")]
			enmFuncAlert_None = 0,
			/// <summary>
			/// Any value other than 0 or 1 cast to FuncAlert has no name.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmFuncAlert_EVPinvite", Value=1)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmFuncAlert_EVPinvite")]
			enmFuncAlert_EVPinvite = 1,
	}

}
