/*
 * Turns game values into text and back. Dumps bytes and ushort arrays as hex, and formats times,
 * durations and sizes for display. Parses comma-separated strings into numbers, colors, vectors,
 * quaternions, int lists and int-to-int maps, returning a caller-given default instead of throwing
 * on bad input. Composite parsers split on ',' and pass each part to the scalar Parse overloads,
 * so every part follows the same rules for the "0x" prefix and culture. The Vector/Quaternion
 * writers and readers further down use the invariant culture on both sides, so their text reads
 * back the same on any machine. Colors travel as the packed uint from ColorEx.ARGB.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.Globalization;

namespace ME.Utils
{
    public static class Converter
    {
        /// <summary>
        /// Dumps the whole array under the title "data:". A null array throws when Length is read.
        /// </summary>
        public static string Dump(byte[] data) { return Dump("data:", data, data.Length); }

        /// <summary>
        /// Writes each byte as two lowercase hex digits plus a space, and breaks the line after
        /// every 16th byte. len only caps the count, and Mathf.Min keeps it inside the array, so
        /// len 100 on a 20-byte array writes 20 bytes on two lines.
        /// </summary>
        public static string Dump(string title, byte[] data, int len)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(title);
            sb.AppendLine();

            for (int i = 0, c = Mathf.Min(data.Length, len); i < c; i++)
            {
                sb.AppendFormat("{0:x2} ", data[i]);
                if ((i + 1) % 16 == 0)
                {
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same 16-per-line layout for ushort values. "x2" is only a minimum width, so
        /// 0x1234 prints as "1234" and 0x5 as "05". A null array prints the word null under the
        /// title.
        /// </summary>
        public static string Dump(string title, ushort[] data)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(title);
            sb.AppendLine();

            if (data != null)
            {
                for (int i = 0, c = data.Length; i < c; i++)
                {
                    sb.AppendFormat("{0:x2} ", data[i]);
                    if ((i + 1) % 16 == 0)
                    {
                        sb.AppendLine();
                    }
                }
            }
            else
            {
                sb.Append("null");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Single-line variant with no title and no line breaks.
        /// </summary>
        public static string Dump(ushort[] data)
        {
            StringBuilder sb = new StringBuilder();

            if (data != null)
            {
                for (int i = 0, c = data.Length; i < c; i++)
                {
                    sb.AppendFormat("{0:x2} ", data[i]);
                }
            }
            else
            {
                sb.Append("null");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Matches the exact runtime type, so only a boxed UInt16 or byte converts. A boxed int 5
        /// returns 0. Null and every other type also return 0, and only debug builds log the
        /// unsupported type.
        /// </summary>
        public static UInt16 ObjectToUInt16(object obj)
        {
            if (obj != null)
            {
                Type typ = obj.GetType();
                if (typ == typeof(UInt16))
                    return (UInt16)obj;
                else if (typ == typeof(byte))
                    return (byte)obj;
                else if (UnityEngine.Debug.isDebugBuild)
                    UnityEngine.Debug.LogError("无法转换: " + typ);
            }

            return 0;
        }

        /// <summary>
        /// 将BOM剥离
        /// </summary>
        public static string StripBOM(this string text)
        {
            // Null or empty text is returned as given, which also keeps text[0] below from
            // indexing an empty string.
            if (string.IsNullOrEmpty(text)) return text;

            // Only one BOM character at index 0 is removed; one anywhere else stays.
            if (text[0] == FileHelper.BOM)
            {
                return text.Substring(1);
            }
            return text;
        }

        /// <summary>
        /// Appends each byte's lowercase hex form in array order; ComputeMD5 uses it to turn a hash
        /// into text.
        /// </summary>
        public static string BytesToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);

            for (int i = 0; i < bytes.Length; ++i)
            {
                sb.AppendFormat("{0:x}", bytes[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// "H" is a 24-hour hour with no leading zero, so 09:05:03 prints as 9:05:03.
        /// </summary>
        public static string ReadableDateTime(DateTime dt)
        {
            return dt.ToString("H:mm:ss");
        }

        /// <summary>
        /// Same format applied to the local current time.
        /// </summary>
        public static string ReadableDateTime()
        {
            return DateTime.Now.ToString("H:mm:ss");
        }

        #region ReadableTime
        /// <summary>
        /// The cast drops the fraction, so 59.9 seconds shows as 00:59.
        /// </summary>
        public static string ReadableTime(float seconds)
        {
            return ReadableTime((int)seconds);
        }

        /// <summary>
        /// Under a minute gives 00:ss and under an hour gives mm:ss, so 754 gives 12:34. From 3600
        /// up, the plain second count is returned.
        /// </summary>
        public static string ReadableTime(int seconds)
        {
            if (seconds < 60)
            {
                return string.Format("00:{0:00}", seconds);
            }
            else if (seconds < 3600)
            {
                return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            }
            return seconds.ToString();
        }
        #endregion //ReadableTime

        /// <summary>
        /// 把秒数转成可读的时间单位
        /// </summary>
        public static string ReadableSeconds(int sec)
        {
            if (sec < 60)
            {
                return string.Format("{0}", sec);
            }
            else if (sec < 3600)
            {
                return string.Format("{0}m", sec / 60);
            }
            else if (sec < 60 * 60 * 24)
            {
                return string.Format("{0}h", sec / 3600);
            }
            return string.Format("{0}d", sec / (60 * 60 * 24));
        }

        #region ReadableBytes
        /// <summary>
        /// B and KB are whole numbers from integer division, while MB and GB show one decimal: 1536
        /// gives "1 KB" and 1572864 gives "1.5 MB". The decimal separator follows the current
        /// culture.
        /// </summary>
        public static string ReadableBytes(int size)
        {
            if (size < 1024)
            {
                return size + " B";
            }

            else if (size < 1024 * 1024)
            {
                return string.Format("{0} KB", (size / 1024));
            }

            else if (size < 1024 * 1024 * 1024)
            {
                return string.Format("{0:0.0} MB", (size / (float)(1024 * 1024)));
            }

            return string.Format("{0:0.0} GB", (size / (float)(1024 * 1024 * 1024)));
        }

        /// <summary>
        /// Long overload with the same thresholds. 1024 * 1024 * 1024 still fits in an int, and
        /// anything past the GB threshold stays in GB, so 2^41 bytes gives "2048.0 GB".
        /// </summary>
        public static string ReadableBytes(long size)
        {
            if (size < 1024)
            {
                return size + " B";
            }

            else if (size < 1024 * 1024)
            {
                return string.Format("{0} KB", (size / 1024));
            }

            else if (size < 1024 * 1024 * 1024)
            {
                return string.Format("{0:0.0} MB", (size / (float)(1024 * 1024)));
            }

            return string.Format("{0:0.0} GB", (size / (float)(1024 * 1024 * 1024)));
        }
        #endregion //ReadableBytes

        #region Parse
        /// <summary>
        /// Needs at least three parts for r, g and b in the 0–1 float range; a fourth part sets
        /// alpha, otherwise alpha is 1. An unreadable part becomes 1, so "0.5,x,0" gives (0.5, 1,
        /// 0, 1). Floats are read with the current culture.
        /// </summary>
        public static Color Parse(string valStr, Color defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            string[] splits = valStr.Split(',');
            int c = splits.Length;
            if (c < 3) return defVal;

            return new Color(Parse(splits[0], 1.0f), Parse(splits[1], 1.0f), Parse(splits[2], 1.0f), c > 3 ? Parse(splits[3], 1.0f) : 1.0f);
        }

        /// <summary>
        /// A single part is read as base-16 by Convert.ToUInt32; bad hex returns defVal. Exactly two
        /// parts return defVal.
        /// </summary>
        public static Color32 Parse(string valStr, Color32 defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            string[] splits = valStr.Split(',');
            int c = splits.Length;
            if (c < 3)
            {
                if (c == 1)
                {
                    try { return ColorEx.ARGB(Convert.ToUInt32(valStr, 16)); }
                    catch (Exception) { return defVal; }
                }

                return defVal;
            }
            // With three or more parts, each part is read as a decimal byte from 0 to 255, so
            // "255,128,0" gives that color. Unreadable or out-of-range parts become 0, and a
            // fourth part sets alpha.
            return new Color32(Parse(splits[0], (byte)0), Parse(splits[1], (byte)0), Parse(splits[2], (byte)0), splits.Length > 3 ? Parse(splits[3], (byte)1) : (byte)1);
        }

        /// <summary>
        /// Each component falls back to the matching component of defVal, so "1,oops,3" with defVal
        /// (0,9,0) gives (1,9,3). Parts past the third are ignored.
        /// </summary>
        public static Vector3 Parse(string valStr, Vector3 defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            string[] splits = valStr.Split(',');
            if (splits.Length < 3) return defVal;

            return new Vector3(
                Parse(splits[0], defVal.x),
                Parse(splits[1], defVal.y),
                Parse(splits[2], defVal.z));
        }

        /// <summary>
        /// Same per-component fallback over the first two parts.
        /// </summary>
        public static Vector2 Parse(string valStr, Vector2 defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            string[] splits = valStr.Split(',');
            if (splits.Length < 2) return defVal;

            return new Vector3(Parse(splits[0], defVal.x), Parse(splits[1], defVal.y));
        }

        /// <summary>
        /// The string as a whole failing (empty, or fewer than two parts) sets both outputs to 0.
        /// Otherwise each part falls back to 0 on its own and may use the int Parse "0x" hex form.
        /// </summary>
        public static void ReadVector2i(string valStr, out int x, out int y)
        {
            if (string.IsNullOrEmpty(valStr)) { x = y = 0; return; }

            string[] splits = valStr.Split(',');
            if (splits.Length < 2) { x = y = 0; return; }

            x = Parse(splits[0], 0);
            y = Parse(splits[1], 0);

        }

        /// <summary>
        /// 把x,y合并成字符串
        /// </summary>
        public static string WriteVector2i(int x, int y)
        {
            // Produces the "x,y" text that ReadVector2i reads back.
            return string.Format("{0},{1}", x, y);
        }

        /// <summary>
        /// 解析真假
        /// </summary>
        public static bool Parse(string valStr, bool defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            switch (valStr)
            {
                case "0":
                    return false;
                case "1":
                    return true;
                default:
                    bool val;
                    if (bool.TryParse(valStr, out val))
                    {
                        return val;
                    }
                    return defVal;
            }
        }

        /// <summary>
        /// Only a lowercase "0x" prefix selects hex: "0x1F" gives 31, "0X1F" fails the decimal path
        /// and gives defVal, and "0xFFFFFFFF" gives -1 because HexNumber fills all 32 bits. Without
        /// the prefix the text is read as a decimal in the current culture, and overflow or junk
        /// gives defVal.
        /// </summary>
        public static int Parse(string valStr, int defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;
            if (valStr.StartsWith("0x"))
            {
                int result;
                if (int.TryParse(valStr.Substring(2, valStr.Length - 2), System.Globalization.NumberStyles.HexNumber, null, out result))
                {
                    return result;
                }
                return defVal;
            }
            {
                int val;
                if (int.TryParse(valStr, out val))
                {
                    return val;
                }
            }
            return defVal;
        }

        /// <summary>
        /// Decimal 0–255 only; "256", "-1" and hex text return defVal.
        /// </summary>
        public static byte Parse(string valStr, byte defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            byte val;
            if (byte.TryParse(valStr, out val))
            {
                return val;
            }
            return defVal;
        }

        /// <summary>
        /// Decimal only; unlike the int and uint overloads, there is no "0x" handling.
        /// </summary>
        public static long Parse(string valStr, long defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            long val;
            if (long.TryParse(valStr, out val))
            {
                return val;
            }
            return defVal;
        }

        /// <summary>
        /// Same "0x" rule as the int overload. Negative decimals fail and give defVal, and hex goes
        /// up to FFFFFFFF.
        /// </summary>
        public static uint Parse(string valStr, uint defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            if (valStr.StartsWith("0x"))
            {
                uint result;
                if (uint.TryParse(valStr.Substring(2, valStr.Length - 2), NumberStyles.HexNumber, null, out result))
                {
                    return result;
                }
                return defVal;
            }

            uint val;
            if (uint.TryParse(valStr, out val))
            {
                return val;
            }

            return defVal;
        }

        /// <summary>
        /// Hex without a prefix: "ff00ff" gives 16711935. A "0x" prefix makes TryParse fail, so
        /// defVal comes back.
        /// </summary>
        public static uint ParseHex(string valStr, uint defVal)
        {
            if (string.IsNullOrEmpty(valStr))
                return defVal;

            uint result;
            return uint.TryParse(valStr, NumberStyles.HexNumber, null, out result) ? result : defVal;
        }

        /// <summary>
        /// Uses the current culture's number format, unlike ParseInvariant below.
        /// </summary>
        public static float Parse(string valStr, float defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            float val;
            if (float.TryParse(valStr, out val))
            {
                return val;
            }
            return defVal;
        }

        /// <summary>
        /// Current culture, as in the float overload.
        /// </summary>
        public static double Parse(string valStr, double defVal)
        {
            if (string.IsNullOrEmpty(valStr)) return defVal;

            double val;
            if (double.TryParse(valStr, out val))
            {
                return val;
            }
            return defVal;
        }

        /// <summary>
        /// 把list打包成字符串
        /// </summary>
        public static string ListToString<T>(List<T> list)
        {
            int c = list.Count;
            StringBuilder output = new StringBuilder(c * 5);
            for (int i = 0; i < c; ++i)
            {
                output.Append(list[i]);

                if (i != c - 1) output.Append(",");
            }

            return output.ToString();
        }

        /// <summary>
        /// 把array打包成字符串
        /// </summary>
        public static string ListToString<T>(T[] list)
        {
            int c = list.Length;
            StringBuilder output = new StringBuilder(c * 5);
            for (int i = 0; i < c; ++i)
            {
                output.Append(list[i]);

                if (i != c - 1) output.Append(",");
            }

            return output.ToString();
        }

        /// <summary>
        /// Always returns a list, empty for null or empty input. Every comma part adds one entry
        /// and unreadable parts add 0, so "1,,x,4" gives [1,0,0,4].
        /// </summary>
        public static List<int> ParseIntList(string s)
        {
            List<int> list = new List<int>();
            if (!string.IsNullOrEmpty(s))
            {
                string[] subString = s.Split(',');
                for (int i = 0; i < subString.Length; ++i)
                {
                    list.Add(Parse(subString[i], 0));
                }
            }

            return list;
        }

        /// <summary>
        /// Same join as ListToString, but null gives an empty string.
        /// </summary>
        public static string ArrayToString<T>(T[] list)
        {
            if (list == null) return string.Empty;

            int c = list.Length;
            StringBuilder output = new StringBuilder(c * 5);
            for (int i = 0; i < c; ++i)
            {
                output.Append(list[i]);

                if (i != c - 1) output.Append(",");
            }

            return output.ToString();
        }

        /// <summary>
        /// Null or empty input returns null, not an empty array. Otherwise there is one entry per
        /// part, and bad parts become 0 as in ParseIntList.
        /// </summary>
        public static int[] ParseIntArray(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                string[] subString = s.Split(',');
                var len = subString.Length;
                int[] list = new int[len];
                for (int i = 0; i < len; ++i)
                {
                    list[i] = Parse(subString[i], 0);
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// 字符串转换为dict
        /// </summary>
        public static Dictionary<int, int> StringToDict(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                Dictionary<int, int> goodsDict = new Dictionary<int, int>();
                string[] goodsPiece = value.Split(',');
                for (int i = 0, c = goodsPiece.Length; i < c; i++)
                {
                    string[] oneGoods = goodsPiece[i].Split('|');
                    if (oneGoods.Length != 2)
                        continue;
                    int id = Parse(oneGoods[0], 0);
                    int count = Parse(oneGoods[1], 0);
                    if (!goodsDict.ContainsKey(id))
                        goodsDict.Add(id, count);
                }

                return goodsDict;
            }
            return null;
        }

        /// <summary>
        /// 将int[]转成string,过滤0项
        /// </summary>
        public static string ArrayToStringDefault(int[] list)
        {
            if (list == null) return string.Empty;

            int c = list.Length;
            StringBuilder output = new StringBuilder(c * 5);
            for (int i = 0; i < c; ++i)
            {
                int val = list[i];
                if (val != 0)
                {
                    output.Append(val);

                    if (i != c - 1) output.Append(",");
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// 将string转成int[],过滤0项
        /// </summary>
        public static int[] StringToIntArrayDefault(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                var splits = s.Split(',');
                var len = splits.Length;
                var list = new int[len];

                int c = 0;
                for (int i = 0; i < len; ++i)
                {
                    string part = splits[i];
                    // The literal "0" is skipped without parsing; "00" or "0x0" still parse to 0
                    // and are dropped by the val check.
                    if (part != "0")
                    {
                        int val = Parse(part, 0);
                        if (val != 0)
                        {
                            list[c++] = val;
                        }
                    }
                }

                if (c == 0) return null;

                Array.Resize(ref list, c);
                return list;
            }
            return null;
        }

        /// <summary>
        /// A null string throws, and an empty string gives a one-element array holding "".
        /// </summary>
        public static string[] ParseStringArray(string values)
        {
            return values.Split(',');
        }

        /// <summary>
        /// Joins with ',' and no spaces; null gives "".
        /// </summary>
        public static string ArrayToString(string[] values)
        {
            if (values == null) return string.Empty;

            StringBuilder sb = new StringBuilder(values.Length * 5);
            for (int i = 0; i < values.Length; i++)
            {
                sb.Append(values[i]);
                if (i < values.Length - 1)
                {
                    sb.Append(',');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins with ", " and adds square brackets when brace is set, so {"a","b"} gives "[a, b]".
        /// Values are neither quoted nor escaped, and a null array throws.
        /// </summary>
        public static string ArrayToYaml(string[] values, bool brace)
        {
            StringBuilder sb = new StringBuilder(values.Length * 5);

            if (brace)
                sb.Append('[');

            for (int i = 0; i < values.Length; i++)
            {
                sb.Append(values[i]);

                if (i < values.Length - 1)
                {
                    sb.Append(", ");
                }
            }

            if (brace)
                sb.Append(']');

            return sb.ToString();
        }

        /// <summary>
        /// Writes the packed uint in decimal, which StringToColor reads back.
        /// </summary>
        public static string ColorToString(Color32 c)
        {
            return ColorEx.ARGB(c).ToString();
        }

        /// <summary>
        /// Parse with 0u accepts decimal or "0x" hex; unreadable text packs as 0 before conversion.
        /// </summary>
        public static Color32 StringToColor(string color)
        {
            return ColorEx.ARGB(Parse(color, 0u));
        }

        /// <summary>
        /// Lowercase hex without a prefix, read back by HexStringToColor.
        /// </summary>
        public static string ColorToHexString(Color32 c)
        {
            return ColorEx.ARGB(c).ToString("x");
        }

        /// <summary>
        /// ParseHex rejects a "0x" prefix, so such text converts from 0.
        /// </summary>
        public static Color32 HexStringToColor(string color)
        {
            return ColorEx.ARGB(ParseHex(color, 0));
        }
        #endregion //Parse

        /// <summary>
        /// The invariant culture always writes a '.' decimal point, which cannot clash with the ','
        /// separator StringToVector2 splits on.
        /// </summary>
        public static string Vector2ToString(Vector2 v2)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", v2.x, v2.y);
        }

        public static Vector2 StringToVector2(string v2)
        {
            return StringToVector2(v2, Vector2.zero);
        }

        /// <summary>
        /// Fewer than two parts gives defaultValue. An unreadable part becomes 0, not the default's
        /// component, which differs from Parse(string, Vector2).
        /// </summary>
        public static Vector2 StringToVector2(string v2, Vector2 defaultValue)
        {
            if (string.IsNullOrEmpty(v2)) return defaultValue;
            string[] splits = v2.Split(',');
            if (splits.Length < 2) return defaultValue;
            return new Vector2(ParseInvariant(splits[0], 0.0f), ParseInvariant(splits[1], 0.0f));
        }

        /// <summary>
        /// Float plus AllowThousands under the invariant culture. Callers split on ',' first, so
        /// group separators never reach here. A null part fails TryParse and gives defVal.
        /// </summary>
        private static float ParseInvariant(string valStr, float defVal)
        {
            float val;
            return float.TryParse(valStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val) ? val : defVal;
        }

        /// <summary>
        /// Extension method; reads back with StringToVector3.
        /// </summary>
        public static string Vector3ToString(this Vector3 v3)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v3.x, v3.y, v3.z);
        }
        /// <summary>
        /// Empty text, fewer than three parts, or unreadable parts all give zeros.
        /// </summary>
        public static Vector3 StringToVector3(this string v3)
        {
            if (string.IsNullOrEmpty(v3)) return Vector3.zero;
            string[] splits = v3.Split(',');
            if (splits.Length < 3) return Vector3.zero;
            return new Vector3(ParseInvariant(splits[0], 0.0f), ParseInvariant(splits[1], 0.0f), ParseInvariant(splits[2], 0.0f));
        }

        /// <summary>
        /// defVal is used only when the whole string is empty or short; an unreadable part still
        /// becomes 0.
        /// </summary>
        public static Vector3 StringToVector3(string v3, Vector3 defVal)
        {
            if (string.IsNullOrEmpty(v3)) return defVal;
            string[] splits = v3.Split(',');
            if (splits.Length < 3) return defVal;
            return new Vector3(ParseInvariant(splits[0], 0.0f), ParseInvariant(splits[1], 0.0f), ParseInvariant(splits[2], 0.0f));
        }

        /// <summary>
        /// 将"x,y,z"欧拉角转为四元数
        /// </summary>
        public static Quaternion EulerStringToQuaternion(this string q)
        {
            if (string.IsNullOrEmpty(q)) return Quaternion.identity;
            var splits = q.Split(',');
            if (splits.Length < 3) return Quaternion.identity;
            return Quaternion.Euler(ParseInvariant(splits[0], 0.0f), ParseInvariant(splits[1], 0.0f), ParseInvariant(splits[2], 0.0f));
        }

        /// <summary>
        /// 转成欧拉角
        /// </summary>
        public static string QuaternionToEulerString(this Quaternion q)
        {
            var v = q.eulerAngles;
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.x, v.y, v.z);
        }

        /// <summary>
        /// Reads raw x, y, z, w components, not angles, and uses them without normalizing. Fewer
        /// than four parts gives identity.
        /// </summary>
        public static Quaternion StringToQuaternion(string q)
        {
            if (string.IsNullOrEmpty(q)) return Quaternion.identity;
            string[] splits = q.Split(',');
            if (splits.Length < 4) return Quaternion.identity;
            return new Quaternion(ParseInvariant(splits[0], 0.0f), ParseInvariant(splits[1], 0.0f), ParseInvariant(splits[2], 0.0f), ParseInvariant(splits[3], 0.0f));
        }

        /// <summary>
        /// Writes the four components in the order StringToQuaternion reads them.
        /// </summary>
        public static string QuaternionToString(Quaternion q)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", q.x, q.y, q.z, q.w);
        }

        #region Array && List

        /// <summary>
        /// Copies the array into a new list; null gives null.
        /// </summary>
        public static List<T> ArrayToList<T>(T[] a)
        {
            return (a != null) ? new List<T>(a) : null;
        }

        /// <summary>
        /// With a null list, a new list is built from a, or null when a is null. Otherwise a's
        /// items are appended to the caller's list, and that same list is returned.
        /// </summary>
        public static List<T> ArrayToList<T>(List<T> list, T[] a)
        {
            if (list == null)
            {
                return (a != null) ? new List<T>(a) : null;
            }

            list.AddRange(a);
            return list;
        }
        #endregion //Array && List

        #region Data
        /// <summary>
        /// A missing key gives default(T), which is 0 for numbers and null for references.
        /// </summary>
        public static T GetValue<T>(Dictionary<string, T> map, string name)
        {
            T val;
            return map.TryGetValue(name, out val) ? val : default(T);
        }

        /// <summary>
        /// Same lookup, with a caller-chosen fallback for a missing key.
        /// </summary>
        public static T GetValue<T>(Dictionary<string, T> map, string name, T defaultValue)
        {
            T val;
            return map.TryGetValue(name, out val) ? val : defaultValue;
        }
        #endregion //Data
    }
}
