/*
 * Holds a scene object's settings from XML: its actor, three effect ids, a condition, text, a
 * sprite path and a service id. The active_time attribute is kept as a raw string, and
 * changeAnimeTime parses it again on every read rather than caching the result.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Entity
{
    [Serializable]
    public class SceneObjectData : IdObject
    {
        [XmlAttribute("actor")]
        public int actor;
        [XmlAttribute("effect")]
        public int activedEffect;
        [XmlAttribute("active_effect")]
        public int changeEffect;
        [XmlAttribute("locked_effect")]
        public int unactiveEffect;
        [XmlAttribute("condition")]
        public int condition;
        [XmlAttribute("text")]
        public int text;
        [XmlAttribute("pic")]
        public string spritePath;
        [XmlAttribute("service")]
        public int serviceID;
        [XmlAttribute("active_time")]
        public string changeAnimeStr;
        /// <summary>
        /// With invariant culture, "1.5" gives 1.5 on any device locale.
        /// </summary>
        public float changeAnimeTime
        {
            // If active_time is missing or not a number, this returns 0. Parsing uses the invariant
            // culture.
            get 
            {
                float time = 0;
                float.TryParse(changeAnimeStr, NumberStyles.Float, CultureInfo.InvariantCulture, out time);
                return time;
            }
        }
    }
}
