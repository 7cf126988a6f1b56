/*
 * Parses animation XML text into named AnimationSheets and serves them by name. The constructor
 * walks every node. Each animations element opens a sheet, each clip element inside it adds an
 * AnimationInfo, and the sheet is initialized and stored once its end tag is reached. Any
 * exception is logged and ends parsing, keeping the sheets finished before it.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ME.Utils;
using UnityEngine;

namespace ME.Media.Actor
{
    public class AnimationSettings
    {
        private System.Collections.Generic.Dictionary<string, AnimationSheet> _settings = new System.Collections.Generic.Dictionary<string, AnimationSheet>();

        public AnimationSettings(string text)
        {
            try
            {
                using (StringReader sr = new StringReader(text.StripBOM()))
                {
                    using (XmlReader reader = XmlReader.Create(sr))
                    {
                        while (reader.Read())
                        {
                            // Nodes other than an animations start tag are passed over.
                            ParseAnimationSettings(reader, "animations");
                        }
                        reader.Close();
                    }
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
            }
        }

        void ParseAnimationSettings(XmlReader xml, string escape)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == escape)
            {
                var name = xml[ "name" ];
                var asObj = new AnimationSheet(name);
                while (xml.Read())
                {
                    ParseClip(xml, asObj, "clip");
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
                        break;
                }
                asObj.Initialize();
                // A later sheet with the same name replaces the earlier one.
                _settings[name] = asObj;
            }
        }

        void ParseClip(XmlReader xml, AnimationSheet as_obj, string escape)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == escape)
            {
                var id = ME.Utils.Converter.Parse(xml["id"], 0);
                var name = xml[ "name" ];
                var ctx = xml["ctx"];
                var anim = xml["anim"];
                var modeStr = xml["mode"];
                // -1 is the fallback passed here, so a value that is not a number is parsed as a
                // WrapMode name, as in mode="Loop", while a number is cast directly.
                var modeInt = Converter.Parse(modeStr, -1);
                var wmode = modeInt != -1 ? (WrapMode)modeInt : (WrapMode)Enum.Parse(typeof(WrapMode), modeStr);
                var layer = Converter.Parse(xml["layer"], 0);
                // Layer, fade and speed are given 0, 0.25 and 1 as fallbacks.
                var fade = Converter.Parse(xml["fade"], 0.25f);
                var speed = Converter.Parse(xml["speed"], 1f);

                var animInfo = new AnimationInfo(id, name, ctx, anim, wmode, layer, fade, speed);
                as_obj.SetAnimation(animInfo);

                // Child nodes of a clip are read up to its end tag, so the outer loop does not see
                // them.
                if (!xml.IsEmptyElement)
                {
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public AnimationSheet GetValue(string name)
        {

            AnimationSheet value;
            if (_settings.TryGetValue(name, out value))
            {
                return value;
            }
            return null;
        }
    }
}
