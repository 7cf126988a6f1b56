using System;
using System.Collections.Generic;
using System.IO;

namespace ME.Net
{
    /// <summary>
    /// Cuts the received byte stream into packets: a big-endian int32 length that counts the 12
    /// header bytes, a big-endian int32 protocol id, a big-endian int32 session id, then the body.
    /// InputBytes runs on the socket thread and Pop on the game loop, so both lock the queue.
    /// </summary>
    public class StreamPacketizer : IPacketizer
    {
        public const int HEAD_SIZE = 12;

        private MemoryStream _buffer = new MemoryStream();
        private Queue<StreamPacket> _packets = new Queue<StreamPacket>();

        public void Clear()
        {
            lock (_packets) {
                _buffer.SetLength(0);
                _packets.Clear();
            }
        }

        /// <summary>
        /// Returns how many packets this call completed, or -1 when a header gives a length below
        /// the header size; the buffered bytes are then dropped.
        /// </summary>
        public int InputBytes(byte[] inData, int inDataOffset, int inDataLenAll)
        {
            int count = 0;
            lock (_packets) {
                // The bytes are copied at once: the caller reuses its receive buffer.
                _buffer.Seek(0, SeekOrigin.End);
                _buffer.Write(inData, inDataOffset, inDataLenAll);

                byte[] data = _buffer.GetBuffer();
                int size = (int)_buffer.Length;
                int pos = 0;
                while (size - pos >= HEAD_SIZE) {
                    int len = _ReadInt32(data, pos);
                    if (len < HEAD_SIZE) {
                        _buffer.SetLength(0);
                        return -1;
                    }
                    if (size - pos < len) {
                        break;
                    }
                    byte[] body = new byte[len - HEAD_SIZE];
                    Buffer.BlockCopy(data, pos + HEAD_SIZE, body, 0, body.Length);
                    _packets.Enqueue(new StreamPacket(body, (uint)len, _ReadInt32(data, pos + 4), _ReadInt32(data, pos + 8)));
                    pos += len;
                    ++count;
                }

                // Keeps only the part of a packet still waiting for the rest of its bytes.
                if (pos > 0) {
                    Buffer.BlockCopy(data, pos, data, 0, size - pos);
                    _buffer.SetLength(size - pos);
                }
            }
            return count;
        }

        /// <summary>
        /// Returns null when no whole packet is waiting.
        /// </summary>
        public StreamPacket Pop()
        {
            lock (_packets) {
                return _packets.Count > 0 ? _packets.Dequeue() : null;
            }
        }

        private static int _ReadInt32(byte[] data, int pos)
        {
            return (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
        }
    }
}
