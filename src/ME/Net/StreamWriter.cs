/*
 * Serializes values into a growable in-memory buffer for network messages. Integers go through
 * IPAddress.HostToNetworkOrder. Floats, doubles and booleans are written in host byte order. Byte
 * arrays and strings get a length prefix. Each Write call appends at the stream's current
 * position, and only WriteLength rewinds briefly to patch the first four bytes. Callers fill the
 * writer and then take the bytes with ToArray or Reset, and Reset or Clear empties it for reuse;
 * TcpConnection keeps one instance per connection this way.
 */
using System;
using System.Net;
using System.Text;
using UnityEngine;
using System.IO;

namespace ME.Net {
    public class StreamWriter {
        private int _pos;
        private MemoryStream _ms;
        private Encoding _encode;

        /// <summary>
        /// Uses UTF-8 for WriteString; capacity is only the starting size of the stream, which
        /// grows as data is written.
        /// </summary>
        public StreamWriter(int capacity) : this(capacity, Encoding.UTF8) { }

        public StreamWriter(int capacity, Encoding encode) {
            _encode = encode;
            _ms = new MemoryStream(capacity);
            _pos = 0;
        }

        public long length {
            get { return _ms.Length; }
        }

        public void WriteByte(byte data) {
            _ms.WriteByte(data);
            ++_pos;
        }

        public void WriteSByte(sbyte data) {
            _ms.WriteByte((byte)data);
            ++_pos;
        }

        public void WriteRawBytes(byte[] data) {
            if (data == null || data.Length == 0) {
                return;
            }
            int size = data.Length;
            _ms.Write(data, 0, size);
            _pos += size;
        }

        /// <summary>
        /// Writes a big-endian 16-bit byte count followed by the bytes. Null and empty arrays both
        /// produce just 00 00, so a reader cannot tell them apart. More than 32767 bytes throws
        /// before anything is written.
        /// </summary>
        public void WriteBytes(byte[] data) {
            if (data == null || data.Length == 0) {
                WriteInt16(0);
            }
            else {
                int size = data.Length;
                if (size > short.MaxValue) {
                    throw new OverflowException("byte[] too long: " + size);
                }
                WriteInt16((short)size);
                _ms.Write(data, 0, size);
                _pos += size;
            }
        }

        /// <summary>
        /// Same layout as WriteBytes but with a 32-bit count, so arrays longer than the 16-bit
        /// prefix allows can be written.
        /// </summary>
        public void WriteLargeBytes(byte[] data) {
            if (data == null || data.Length == 0) {
                WriteInt32(0);
            }
            else {
                int size = data.Length;
                if (size > Int32.MaxValue) {
                    throw new OverflowException("byte[] too long: " + size);
                }
                WriteInt32(size);
                _ms.Write(data, 0, size);
                _pos += size;
            }
        }

        /// <summary>
        /// BitConverter yields a single byte for a bool, 1 or 0, which is written as is.
        /// </summary>
        public void WriteBoolean(bool value) {
            byte[] buffer = BitConverter.GetBytes(value);
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        /// <summary>
        /// HostToNetworkOrder puts the most significant byte first, so 258 is written as 01 02.
        /// </summary>
        public void WriteInt16(short value) {
            byte[] buffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteUInt16(ushort value) {
            // The cast to short keeps the bit pattern, so 65535 passes through as -1 and is
            // written FF FF.
            byte[] buffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)value));
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteInt32(int value) {
            byte[] buffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteUInt32(uint value) {
            byte[] buffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)value));
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteInt64(long value) {
            // Converting to network order and then swapping the two 32-bit halves means that, on a
            // little-endian host, 0x0102030405060708 is written as 05 06 07 08 01 02 03 04: the
            // low half comes first, and each half is big-endian.
            ulong orp = (ulong)IPAddress.HostToNetworkOrder(value);
            ulong temp = ((orp << 32) & 0xFFFFFFFF00000000) | ((orp >> 32) & 0x00000000FFFFFFFF);
            byte[] buffer = BitConverter.GetBytes(temp);
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteUInt64(ulong value) {
            ulong orp = (ulong)IPAddress.HostToNetworkOrder((long)value);
            ulong temp = ((orp << 32) & 0xFFFFFFFF00000000) | ((orp >> 32) & 0x00000000FFFFFFFF);
            byte[] buffer = BitConverter.GetBytes(temp);
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteVector2(Vector2 v2) {
            WriteSingle(v2.x);
            WriteSingle(v2.y);
        }

        public void WriteVector3(Vector3 v3) {
            WriteSingle(v3.x);
            WriteSingle(v3.y);
            WriteSingle(v3.z);
        }

        public void WriteQuaternion(Quaternion q) {
            WriteSingle(q.x);
            WriteSingle(q.y);
            WriteSingle(q.z);
            WriteSingle(q.w);
        }

        /// <summary>
        /// Written in host byte order with no network-order conversion, unlike the integer writers;
        /// each float takes four bytes, so a Vector3 takes 12 and a Quaternion 16.
        /// </summary>
        public void WriteSingle(float value) {
            byte[] buffer = BitConverter.GetBytes(value);
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        public void WriteDouble(double value) {
            byte[] buffer = BitConverter.GetBytes(value);
            int size = buffer.Length;
            _ms.Write(buffer, 0, size);
            _pos += size;
        }

        /// <summary>
        /// The prefix counts encoded bytes, not characters: with UTF-8, "é" gives 00 02 followed by
        /// C3 A9, and null or empty gives just 00 00.
        /// </summary>
        public void WriteString(string value) {
            if (string.IsNullOrEmpty(value)) {
                WriteInt16(0);
            }
            else {
                byte[] buffer = _encode.GetBytes(value);
                int size = buffer.Length;
                WriteInt16((short)size);
                _ms.Write(buffer, 0, size);
                _pos += size;
            }
        }

        /// <summary>
        /// Writes a one-byte marker: 0 for null, or 1 followed by whatever the object's Serialize
        /// writes through this same writer.
        /// </summary>
        public void WriteObjectWithHead(ME.Net.Serialization.ISerializable so) {
            if (so == null) {
                WriteByte(0);
            }
            else {
                WriteByte(1);
                so.Serialize(this);
            }
        }

        public void Clear() {
            // Rewinding before truncating leaves Position at 0, so ToArray and Reset return null
            // until something new is written.
            _ms.Seek(0, SeekOrigin.Begin);
            _ms.SetLength(0);
            _pos = 0;
        }

        /// <summary>
        /// Overwrites, rather than inserts, the first four bytes with the total stream length, and
        /// that length counts those four bytes; it then seeks back to the end so later writes
        /// append. A four-byte placeholder plus a 10-byte body becomes 00 00 00 0E.
        /// </summary>
        public void WriteLength() {
            _ms.Seek(0, SeekOrigin.Begin);
            WriteUInt32((uint)_ms.Length);
            _ms.Seek(0, SeekOrigin.End);
        }

        public byte[] ToArray() {
            // Position 0 means nothing has been written since creation or the last Clear or Reset,
            // and null is returned rather than an empty array.
            if (_ms.Position == 0) {
                return null;
            }
            _ms.Flush();
            return _ms.ToArray();
        }

        public byte[] Reset() {
            if (_ms.Position == 0) {
                return null;
            }
            _ms.Flush();
            byte[] data = _ms.ToArray();

            // Empties the stream only after copying it out, so the returned array stays valid
            // while the writer is reused.
            _ms.Seek(0, SeekOrigin.Begin);
            _ms.SetLength(0);
            _pos = 0;
            return data;
        }
    }
}
