/*
 * A serializable package record whose version, byte size and signature are written as XML
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace ME.Assets.Dynamic
{
	[Serializable]
	public class LocalPackageInfo
	{
		[XmlAttribute]
		public int version = 0;
		[XmlAttribute]
		public long size;	// in bytes
		[XmlAttribute]
		public string signature;
	}
}
