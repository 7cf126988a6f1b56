/*
 * Extension methods read and write engine values with BinaryReader and BinaryWriter. Each Read
 * takes the components in the order its matching Write puts them, so a value round-trips field by
 * field. Floats are 4-byte singles, so a Vector3 takes 12 bytes, a Vector4 or Quaternion 16, and a
 * colour 4.
 */
using System.IO;
using UnityEngine;

namespace ME
{
    /// <summary>
    /// Engine values in the scene files: vectors and quaternions as their floats in order
    /// (x, y, z, w), a colour as the four bytes r, g, b, a of its Color32.
    /// </summary>
    public static class BinaryEx
    {
        public static Vector3 ReadVector3(this BinaryReader reader)
        {
            // The read order must follow the write order x, y, z. A swap would mix up axes
            // silently, since any four bytes read as some float.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();
            return new Vector3(x, y, z);
        }

        public static Vector4 ReadVector4(this BinaryReader reader)
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();
            float w = reader.ReadSingle();
            return new Vector4(x, y, z, w);
        }

        public static Quaternion ReadQuaternion(this BinaryReader reader)
        {
            // w comes last, matching Write(Quaternion), and the value is not normalised on read.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();
            float w = reader.ReadSingle();
            return new Quaternion(x, y, z, w);
        }

        public static Color32 ReadColor32(this BinaryReader reader)
        {
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            return new Color32(r, g, b, a);
        }

        public static void Write(this BinaryWriter writer, Vector3 v)
        {
            writer.Write(v.x);
            writer.Write(v.y);
            writer.Write(v.z);
        }

        public static void Write(this BinaryWriter writer, Vector4 v)
        {
            writer.Write(v.x);
            writer.Write(v.y);
            writer.Write(v.z);
            writer.Write(v.w);
        }

        public static void Write(this BinaryWriter writer, Quaternion q)
        {
            writer.Write(q.x);
            writer.Write(q.y);
            writer.Write(q.z);
            writer.Write(q.w);
        }

        public static void Write(this BinaryWriter writer, Color c)
        {
            // A Color is stored as its Color32, one byte per channel, so finer values are rounded
            // and it reads back only through ReadColor32.
            writer.Write((Color32)c);
        }

        public static void Write(this BinaryWriter writer, Color32 c)
        {
            // Each component is a byte, so these are the byte overloads and write one byte each.
            writer.Write(c.r);
            writer.Write(c.g);
            writer.Write(c.b);
            writer.Write(c.a);
        }
    }
}
