/*
 * Decodes values one after another from a byte array, moving a single cursor so each call uses
 * exactly the bytes of the value it returns. Each typed read first checks the remaining count and
 * throws IndexOutOfRangeException, without moving the cursor, when too few bytes are left.
 * Integers are read in network (big-endian) order, while float, double and bool go through
 * BitConverter in host order with no swapping. Length-prefixed reads take a 16- or 32-bit count
 * and then the payload. Calls must follow the writer's field order exactly, since nothing in the
 * data marks types.
 */
using System;
using System.Net;
using System.Text;

namespace ME.Net
{
	public class StreamReader : IReader
	{
		/// <summary>
		/// Index of the next unread byte; only the reads move it forward, and only Bind sets it
		/// back to zero.
		/// </summary>
		private int _pos;
		private byte[] _data;
		private Encoding _encode;
		
		/// <summary>
		/// Leaves the buffer null, so Bind must be called before any read, and before remain or
		/// length, because both dereference it.
		/// </summary>
		public StreamReader() : this(null, Encoding.UTF8) {}
		
		public StreamReader(byte[] data) : this(data, Encoding.UTF8) {}
		
		/// <summary>
		/// The encoding is used only by ReadString.
		/// </summary>
		public StreamReader(byte[] data, Encoding encode)
		{
			this._data   = data;
			this._pos    = 0;
			this._encode = encode;
		}
		
		/// <summary>
		/// 剩余尺寸
		/// </summary>
		public int remain
		{
			get { return _data.Length - _pos; }
		}
		
		public int position
		{
			get { return _pos; }
		}
		
		public int length
		{
			get { return _data.Length; }
		}

		/// <summary>
		/// Swaps in a new buffer and rewinds to its start but keeps the encoding, so one reader can
		/// be reused for each message.
		/// </summary>
		public void Bind(byte[] data)
		{
			this._data = data;
			this._pos = 0;
		}

		public byte ReadByte()
		{
			if (this.remain < sizeof(byte)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			byte value = _data[_pos];
			_pos += sizeof(byte);
			return value;
		}
		
		public sbyte ReadSByte()
		{
			if (this.remain < sizeof(sbyte)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			byte value = _data[_pos];
			_pos += sizeof(sbyte);
			return (sbyte)value;
		}
		
		/// <summary>
		/// The 16-bit count prefix allows at most 32767 bytes, and a count of zero yields null
		/// rather than an empty array.
		/// </summary>
		public byte[] ReadBytes()
		{
			short size = this.ReadInt16();
			if (size == 0) return null;
			return _ReadBytes(size);
		}

		public byte[] ReadLargeBytes()
		{
			int size = this.ReadInt32();
			if (size == 0) return null;
			return _ReadBytes(size);
		}

		/// <summary>
		/// Copies the payload out, so the result does not share storage with the buffer and stays
		/// valid after Bind.
		/// </summary>
		byte[] _ReadBytes(int size)
		{
			if (this.remain < size) throw new IndexOutOfRangeException(string.Format("read {0} size {1} pos {2}" , size , _data.Length , _pos));
			byte[] value = new byte[size];
			System.Array.Copy(_data , _pos , value , 0 , size);
			_pos += size;
			return value;
		}

		public bool ReadBoolean()
		{
			if (this.remain < sizeof(bool)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			// Any nonzero byte decodes as true.
			bool value = BitConverter.ToBoolean(_data , _pos);
			_pos += sizeof(bool);
			return value;
		}

		public UnityEngine.Vector2 ReadVector2()
		{
			// C# evaluates arguments left to right, so the floats fill x, y (and z, w below) in
			// wire order.
			return new UnityEngine.Vector2(ReadSingle(), ReadSingle());
		}

		public UnityEngine.Vector3 ReadVector3()
		{
			return new UnityEngine.Vector3(ReadSingle(), ReadSingle(), ReadSingle());
		}
		
		public UnityEngine.Quaternion ReadQuaternion()
		{
			return new UnityEngine.Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		}
		
		public float ReadSingle()
		{
			if (this.remain < sizeof(float)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			float value = BitConverter.ToSingle(_data , _pos);
			_pos += sizeof(float);
			return value;
		}
		
		public double ReadDouble()
		{
			if (this.remain < sizeof(double)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			double value = BitConverter.ToDouble(_data , _pos);
			_pos += sizeof(double);
			return value;
		}
		
		public string ReadString()
		{
			if (this.remain < sizeof(short)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			short size = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_data , _pos));
			_pos += sizeof(short);
			
			if (this.remain < size) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			
			if (size == 0) return string.Empty;
			
			// The size was already checked against remain, so the decode cannot run past the
			// buffer; the count is in bytes, not characters.
			string value = _encode.GetString(_data, _pos , size);
			_pos += size;
			return value;
		}

		public short ReadInt16()
		{
			if (this.remain < sizeof(short)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			short value = IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_data , _pos));
			_pos += sizeof(short);
			return value;
		}
		
		public ushort ReadUInt16()
		{
			if (this.remain < sizeof(ushort)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			// Read as signed and then cast, so bytes FF FE give -2 and then 65534.
			ushort value = (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_data , _pos));
			_pos += sizeof(ushort);
			return value;
		}

		public int ReadInt32()
		{
			if (this.remain < sizeof(int)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			int value = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_data , _pos)); 
			_pos += sizeof(int);
			return value;
		}
		
		public uint ReadUInt32()
		{
			if (this.remain < sizeof(uint)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			uint value = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_data , _pos));
			_pos += sizeof(uint);
			return value;
		}
		
		public long ReadInt64()
		{
			if (this.remain < sizeof(long)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			ulong _hton = (ulong)IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_data , _pos));
			// After the 64-bit byte swap the two 32-bit halves are exchanged, so the wire carries
			// the low word first, each word big-endian: bytes 00 00 00 01 00 00 00 02 become
			// 0x0000000100000002 and then 0x0000000200000001.
			long value = ((long)(_hton >> 32) & 0xFFFFFFFF | (long)_hton << 32 & unchecked((long)0xFFFFFFFF00000000));
			_pos += sizeof(long);
			return value;
		}

		public ulong ReadUInt64()
		{
			if (this.remain < sizeof(ulong)) throw new IndexOutOfRangeException(string.Format("size {0} pos {1}" , _data.Length , _pos));
			ulong _hton = (ulong)IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_data , _pos));
			ulong value = ((_hton >> 32) & 0xFFFFFFFF | _hton << 32 & (ulong)0xFFFFFFFF00000000);
			_pos += sizeof(ulong);
			return value;
		}

		public override string ToString()
		{
			// Dumps the whole buffer, not only the unread part.
			return ME.Utils.Converter.Dump(_data);
		}
	}
}
