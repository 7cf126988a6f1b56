/*
 * Describes one actor type as data readable from XML attributes and from protobuf. Unity values
 * such as the mode enum, rotation and position offset sit in ignored fields and are exposed to the
 * serializers through int or string properties. GetModelPath chooses a model by variant type and
 * falls back to model. Protobuf tag numbers identify fields in stored data, so an existing tag
 * must keep its number.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ProtoBuf;
using ME.Utils;
using ME.Data;
using ME.Media.Model;
using UnityEngine;

namespace ME.Media.Actor
{
    [Serializable]
    [ProtoContract]
    public class ActorData : IdObject
    {
        [XmlIgnore]
        public EActorMode mode;

        /// <summary>
        /// Serializers see only this int, and setting it casts straight to EActorMode, so a value
        /// with no enum member is kept as is.
        /// </summary>
        [ProtoMember(1), XmlAttribute("m")]
        public int modeXml
        {
            get { return (int) mode; }
            set { mode = (EActorMode) value; }
        }

        [ProtoMember(2), XmlAttribute("super")]
        public int inherit;

        [ProtoMember(3), XmlAttribute]
        public string model;

        [ProtoMember(4), XmlAttribute("dead")]
        public string model_dead;

        [XmlArray("variants"), XmlArrayItem("var"), ProtoMember(5)]
        public ModelVariant[] variants;

        [XmlArray("socks"), XmlArrayItem("sock"), ProtoMember(6)]
        public ModelSocket[] sockets;

        [ProtoMember(7), XmlAttribute("ani")]
        public string animation;

        [XmlIgnore]
        public Quaternion rotation;

        /// <summary>
        /// Rotation is stored as text through the string extension methods, and each read converts
        /// the current quaternion again.
        /// </summary>
        [ProtoMember(8), XmlAttribute("rot")]
        public string rotationXml
        {
            get { return rotation.QuaternionToEulerString(); }
            set { rotation = value.EulerStringToQuaternion(); }
        }

        [ProtoMember(9), XmlAttribute("fa")]
        public float forwardAngle;

        [XmlAttribute("s_min"), ProtoMember(10)]
        public float minScale = 1;

        [ProtoMember(20), XmlAttribute("s_max")]
        public float maxScale = 1;
        
        [ProtoMember(30), XmlAttribute("s2d")]
        public float scale2d = 1;

        /// <summary>
        /// Each read draws a new random value between minScale and maxScale when maxScale is
        /// nonzero and both share a sign, and otherwise gives 1. Mathf.Sign counts 0 as positive.
        /// Example: 0.8 and 1.2 give a value in that range, while -1 and 1 give 1.
        /// </summary>
        [XmlIgnore]
        public float scale => maxScale != 0 && Mathf.Sign(minScale) == Mathf.Sign(maxScale) ? UnityEngine.Random.Range(minScale, maxScale) : 1;

        [XmlAttribute("sfx"), ProtoMember(40)]
        public float fxScale = 1;

        [XmlIgnore]
        public Vector3 positionOffset;
        
        [ProtoMember(50), XmlAttribute("p_o")]
        public string positionOffsetXml
        {
            get { return positionOffset.Vector3ToString(); }
            set { positionOffset = value.StringToVector3(); }
        }

        [ProtoMember(60), XmlAttribute]
        public float height;

        [ProtoMember(70), XmlAttribute]
        public float radius;

        [ProtoMember(80), XmlElement]
        public ActorDataDecal ground;
        
        [ProtoMember(90), XmlElement]
        public ActorDataDecal shadow;
        
        [ProtoMember(100), XmlAttribute]
        public float walk;

        [ProtoMember(110), XmlAttribute]
        public float run;

        [ProtoMember(120), XmlAttribute("Ri")]
        public int random_idle;

        [ProtoMember(130), XmlAttribute]
        public float lean;

        [ProtoMember(140), XmlArray("bindings"), XmlArrayItem("bind")]
        public BindPointDef[] bindPoints;

        /// <summary>
        /// The decal under the actor's feet, or null when the data has none.
        /// </summary>
        public ActorDataDecal GetGroundDecal()
        {
            return ground;
        }

        /// <summary>
        /// The projected shadow decal, or null when the data has none.
        /// </summary>
        public ActorDataDecal GetShadowDecal()
        {
            return shadow;
        }

        /// <summary>
        /// Calls cb once per bind point in array order, and does nothing when the array is absent.
        /// </summary>
        public void ForEachBindPoint(Action<BindPointDef> cb)
        {
            if (bindPoints != null)
            {
                for (int i = 0, n = bindPoints.Length; i < n; ++i)
                {
                    cb(bindPoints[i]);
                }
            }
        }

        /// <summary>
        /// Returns the path of the first variant whose type equals variant, and model otherwise.
        /// Example: variant 3 among types 1 and 2 gives model. path_dead and model_dead are not
        /// consulted here.
        /// </summary>
        public string GetModelPath(int variant)
        {
            if (variants != null)
            {
                for (int i = 0, n = variants.Length; i < n; ++i)
                {
                    var v = variants[i];
                    if (v.type == variant)
                    {
                        return v.path;
                    }
                }
            }
            return model;
        }
    }
}
