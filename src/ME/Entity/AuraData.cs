using System;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlE = System.Xml.Serialization.XmlElementAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the aura table: the buff it lays on whoever the apply filter lets in.
	/// </summary>
	[Serializable]
	public class AuraData : ME.Data.IdObject {
		[XmlI] public EAuraMode mode;
		[XmlA("mode")] public int modeXml { get { return (int)mode; } set { mode = (EAuraMode)value; } }

		[XmlE] public EntityFilterData apply;
		[XmlA] public int buff;
		[XmlA] public string script;

		[XmlA] public float time;
		[XmlA] public float interval;
		[XmlA] public bool isContinue;
		[XmlA] public float radius;
		[XmlA] public float maxRadius;
		[XmlA] public float radiusSpeed;

		[XmlA] public int begin_fx;
		[XmlA] public int end_fx;
		[XmlA] public string static_fx;
	}
}
