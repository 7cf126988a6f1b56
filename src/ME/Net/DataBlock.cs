/*
 * Value type wrapping a byte array with a read offset. A block whose array is null counts as
 * empty, and size gives the number of bytes left after the offset.
 */
namespace ME.Net {
	/// <summary>
	/// 网路服务中发送的数据块
	/// </summary>
	public struct DataBlock
	{
		public static DataBlock Empty;
		
		private byte[] _data;
		private int _readOffset;
		
		public DataBlock(byte[] data)
		{
			_data = data;
			_readOffset = 0;
		}

		static DataBlock()
		{
			Empty = new DataBlock();
		}
		
		public bool IsEmpty()
		{
			return _data == null;
		}
		
		public byte[] data
		{
			get { return _data;}
		}

		public int size
		{
			get { return _data.Length - _readOffset; }
		}

		public int offset
		{
			get { return _readOffset; }
			set { _readOffset = value; }
		}
	}
}
