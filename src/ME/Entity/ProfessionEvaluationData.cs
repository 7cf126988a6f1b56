/*
 * Holds per-profession ratings read from XML: an open level, five float scores (attack, defense,
 * control, leadership, speed), an animation name and a sound path.
 */
using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Entity
{
    [Serializable]
    public class ProfessionEvaluationData : IdObject
    {
        [XmlAttribute("ol")]
        public int openLevel;
        [XmlAttribute("a")]
        public float attack;
        [XmlAttribute("d")]
        public float defense;
        [XmlAttribute("c")]
        public float control;
        [XmlAttribute("l")]
        public float leadership;
        [XmlAttribute("s")]
        public float speed;
        [XmlAttribute("anim")]
        public string animation;
        [XmlAttribute("sound")]
        public string soundPath;
    }
}
