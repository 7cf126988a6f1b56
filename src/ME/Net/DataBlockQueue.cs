/*
 * Double-ended queue of DataBlocks in which every member locks the underlying list, so threads
 * pushing and popping see one consistent order. Peek and Pop return DataBlock.Empty when the queue
 * is empty.
 */
using System.Collections.Generic;

namespace ME.Net {
	/// <summary>
	/// 发送消息队列
	/// </summary>
	public class DataBlockQueue
	{
		public DataBlockQueue()
		{
		}
		
		private LinkedList<DataBlock> _sendQ = new LinkedList<DataBlock>();

		public int count
		{
			get { lock (_sendQ) return _sendQ.Count; }
		}

		/// <summary>
		/// DataBlock is a struct, so the returned value is a copy, and changing its offset leaves
		/// the queued block untouched.
		/// </summary>
		public DataBlock Peek()
		{
			lock (_sendQ) {
				if (_sendQ.Count == 0)
					return DataBlock.Empty;
				return _sendQ.First.Value;
			}
		}

		public DataBlock Pop()
		{
			DataBlock item = DataBlock.Empty;

			lock (_sendQ) {
				if (_sendQ.Count != 0) {
					item = _sendQ.First.Value;
					_sendQ.RemoveFirst();
				}
			}

            return item;
		}

		public void PushFront(DataBlock d)
		{
			lock (_sendQ) {
				_sendQ.AddFirst(d);
			}
		}

		public void PushBack(DataBlock d)
		{
			lock (_sendQ) {
				_sendQ.AddLast(d);
			}
		}
	}
}
