/*
 * Sequential reader of primitives, vectors, quaternions, strings and byte arrays.
 * ISerializable.Deserialize reads from it, so reads must follow the order in which the writer
 * wrote the values.
 */
using UnityEngine;

namespace ME.Net
{
    public interface IReader
    {
        byte ReadByte();
        sbyte ReadSByte();
        byte[] ReadBytes();
        byte[] ReadLargeBytes();
        bool ReadBoolean();
        Vector2 ReadVector2();
        Vector3 ReadVector3();
        Quaternion ReadQuaternion();
        float ReadSingle();
        double ReadDouble();
        string ReadString();
        short ReadInt16();
        ushort ReadUInt16();
        int ReadInt32();
        uint ReadUInt32();
        long ReadInt64();
        ulong ReadUInt64();
    }
}
