/*
 * Holds a shot's configuration from XML: a move type and shot mode, two EntityFilterData child
 * elements, and many float and int values for range, timing, auras, summons, animation and
 * effects. The enum fields go through int wrapper properties with short attribute names. The
 * skills attribute is converted to and from the spells array by Converter.
 */
using System.Xml.Serialization;
using System;
using ME.Data;
using ME.Utils;

namespace ME.Entity
{
    [Serializable]
    public class ShotData : IdObject
    {
        /// <summary>
        /// The XML holds the integer, and type receives whatever the cast produces, including
        /// values the enum does not list.
        /// </summary>
        [XmlAttribute("tp")]
        public int typeXml
        {
            get { return (int)type; }
            set { type = (EMoveType)value; }
        }
        [XmlIgnore]
        public EMoveType type;

        [XmlAttribute("m")]
        public int modeXml
        {
            get { return (int)mode; }
            set { mode = (EShotMode)value; }
        }
        [XmlIgnore]
        public EShotMode mode;

        /// <summary>
        /// The filters are nested as child elements. Each stays null when its element is absent
        /// from the XML, and EntityFilterData.ValidateFilters decides whether a soldier passes it.
        /// </summary>
        [XmlElement]
        public EntityFilterData select;
        /// <summary>
        /// The second filter is serialized the same way and is a separate object with its own
        /// masks.
        /// </summary>
        [XmlElement]
        public EntityFilterData apply;

        [XmlAttribute("rng")]
        public float range;
        [XmlAttribute("csr")]
        public float castRange;
        [XmlAttribute("ps")]
        public float powerScale;

        [XmlAttribute("s")]
        public float speed;
        [XmlAttribute("sf")]
        public float speed_fact;
        [XmlAttribute("t")]
        public float time;
        [XmlAttribute("i")]
        public float interval;
        [XmlAttribute("et")]
        public float end_time;
        [XmlAttribute("h")]
        public float history;
        [XmlAttribute("cc")]
        public int clickCount;

        [XmlAttribute("ht")]
        public float height;
        [XmlAttribute("d")]
        public float distance;
        [XmlAttribute("r")]
        public float radius;
        [XmlAttribute("lim")]
        public int instance;
        [XmlAttribute("hit")]
        public int hitCount;
        [XmlAttribute("act")]
        public int actCount;

        //Skill
        [XmlAttribute("ep")]
        public float self_energy;
        //Aura
        [XmlAttribute("aa")]
        public int aura_active;
        [XmlAttribute("aaa")]
        public int aura_at_active;
        //Summon
        [XmlAttribute("dd")]
        public float drvDistance;
        [XmlAttribute("ds")]
        public float drvSpeed;
        /// <summary>
        /// The attribute names are case sensitive, so Si and SI, and Sl and sL, map to different
        /// fields. Mixing them up in data swaps summon_id with summon_int, or summon_level with
        /// summon_life.
        /// </summary>
        [XmlAttribute("Si")]
        public int summon_id;
        [XmlAttribute("Sl")]
        public int summon_level;
        [XmlAttribute("Sc")]
        public int summon_count;
        [XmlAttribute("sL")]
        public float summon_life;
        [XmlAttribute("SI")]
        public float summon_int;
        [XmlAttribute("Sr")]
        public float summon_range;

        [XmlAttribute("hw")]
        public float hitWait;
        [XmlAttribute("ha")]
        public string hitAnim;
        [XmlAttribute("ta")]
        public string taxion_anim;

        [XmlAttribute("f")]
        public string path;
        [XmlAttribute("fs")]
        public float fx_scale;
        [XmlAttribute("f_m")]
        public int move_fx;
        [XmlAttribute("f_to")]
        public int taxion_fx;
        [XmlAttribute("f_tf")]
        public int taxioff_fx;
        [XmlAttribute("frd")]
        public int taxiclick_fx;
        [XmlAttribute("frc")]
        public int taxiclose_fx;
        [XmlAttribute("f_a")]
        public int active_fx;
        [XmlAttribute("f_p")]
        public int apply_fx;
        [XmlAttribute("f_mp")]
        public int mapply_fx;
        [XmlAttribute("f_cp")]
        public int capply_fx;
        [XmlAttribute("f_d")]
        public int destroy_fx;

        /// <summary>
        /// Reading joins spells into a string, and assigning parses a new array. Both use the
        /// Default variants of Converter, the same pair ServiceData uses for systems.
        /// </summary>
        [XmlAttribute("skills")]
        public string spellsXml { get { return Converter.ArrayToStringDefault(spells); } set { spells = Converter.StringToIntArrayDefault(value); } }
        [XmlIgnore]
        public int[] spells;

        /// <summary>
        /// Stored under stx as an int and cast to EVolatileState, the flags enum that
        /// EntityFilterData compares with a target's volatileState.
        /// </summary>
        [XmlAttribute("stx")]
        public int stateXml { get { return (int)state; } set { state = (EVolatileState)value; } }
        [XmlIgnore]
        public EVolatileState state;

    }
}
