/*
 * The XML serializer fills one BuffData per element. Each enum keeps an ignored field plus an int
 * property that carries it under a short attribute name. The target filter is a child element, the
 * rules are an array of rule items, and every other field is one attribute named after it.
 */
using System;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlE = System.Xml.Serialization.XmlElementAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;
using XmlAE = System.Xml.Serialization.XmlArrayItemAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the buff table. Enums go through XML as plain ints, like SkillData's.
	/// </summary>
	[Serializable]
	public class BuffData : ME.Data.IdObject {
		/// <summary>
		/// Ignored by the serializer; only the int proxies below set these.
		/// </summary>
		[XmlI] public EBuffMode mode;
		[XmlI] public EBuffShowMode showMode;
		[XmlI] public EVolatileState state;
		[XmlI] public EVolatileState weak_state1;
		[XmlI] public EVolatileState weak_state2;
		[XmlI] public EVolatileState clearState;
		[XmlI] public EDamageType damageType;
		/// <summary>
		/// The setter casts any int unchecked, so a number with no EBuffMode member is kept and
		/// written back unchanged.
		/// </summary>
		[XmlA("mode")] public int modeXml { get { return (int)mode; } set { mode = (EBuffMode)value; } }
		/// <summary>
		/// These attribute names differ from the field names (sm, ws1, ws2, cs, dmg_tp), so the
		/// table's attributes use the short forms.
		/// </summary>
		[XmlA("sm")] public int showModeXml { get { return (int)showMode; } set { showMode = (EBuffShowMode)value; } }
		[XmlA("state")] public int stateXml { get { return (int)state; } set { state = (EVolatileState)value; } }
		[XmlA("ws1")] public int weak_state1Xml { get { return (int)weak_state1; } set { weak_state1 = (EVolatileState)value; } }
		[XmlA("ws2")] public int weak_state2Xml { get { return (int)weak_state2; } set { weak_state2 = (EVolatileState)value; } }
		[XmlA("cs")] public int clearStateXml { get { return (int)clearState; } set { clearState = (EVolatileState)value; } }
		[XmlA("dmg_tp")] public int damageTypeXml { get { return (int)damageType; } set { damageType = (EDamageType)value; } }

		/// <summary> 作用目标规则 </summary>
		[XmlE] public EntityFilterData apply;
		/// <summary>
		/// With no XmlArray attribute, the wrapping element takes the field name, rules, and holds
		/// one rule element per entry.
		/// </summary>
		[XmlAE("rule")] public PropertyRuleData[] rules;

		/// <summary>
		/// An attribute missing from a row leaves its field at 0, 0f or null.
		/// </summary>
		[XmlA] public int textId;
		[XmlA] public string icon;
		[XmlA] public string script;
		[XmlA] public string anim_ctx;

		[XmlA] public float interval;
		[XmlA] public int count;
		[XmlA] public int stack;

		[XmlA] public float damageValue;
		[XmlA] public float damageAbsMaxValue;
		[XmlA] public float accumValue;
		[XmlA] public float damageThreat;
		[XmlA] public float exWeapon;
		[XmlA] public float absorbValue;
		[XmlA] public float energy;
		[XmlA] public float special;
		[XmlA] public float moveSpeed_active;
		[XmlA] public float sizeScale;
		[XmlA] public float sizeScaleStack;
		[XmlA] public float tauntRange;
		[XmlA] public float tauntValue;
		[XmlA] public float flashRange;
		[XmlA] public float flash_to_offset;
		[XmlA] public float force_speed;
		[XmlA] public float force_down_speed;
		[XmlA] public float force_offset;

		[XmlA] public int buff_force;
		[XmlA] public int buff_end;
		[XmlA] public int skill_begin;
		[XmlA] public int skill_force;
		[XmlA] public int skill_active;
		[XmlA] public int skill_active_s;
		[XmlA] public int skill_absorb;
		[XmlA] public int skill_absorb_s;
		[XmlA] public int skill_end;
		[XmlA] public int skill_end_s;
		[XmlA] public int skill_die;
		[XmlA] public int skill_die_s;

		[XmlA] public int code_start;
		[XmlA] public int code_force;
		[XmlA] public int code_active;
		[XmlA] public int code_end;

		/// <summary>
		/// Four effect fields are ints while static_fx and shot_fx are strings, and a non-numeric
		/// value in an int attribute makes deserialization throw.
		/// </summary>
		[XmlA] public int begin_fx;
		[XmlA] public int active_fx;
		[XmlA] public int damage_fx;
		[XmlA] public int end_fx;
		[XmlA] public string static_fx;
		[XmlA] public string shot_fx;
	}
}
