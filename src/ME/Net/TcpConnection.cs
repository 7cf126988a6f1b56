/*
 * Runs one TCP connection whose socket callbacks execute on background threads, while Update,
 * called from the game loop, acts on what they leave behind. The callbacks only change _state and
 * feed received bytes into the IPacketizer. Update finishes a connect, closes after errors, pops
 * packets, deserializes them with ProtoBuf using the type ProtocolSetup maps to each protocol ID,
 * and raises MessageReceived. SendPacketObject frames outgoing objects in the shared StreamWriter
 * and hands them to _SendBytes, which keeps at most one asynchronous send in flight under a lock
 * on _sendQueue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ME.Net.Serialization;
using System.Net.Sockets;
using System.IO;

namespace ME.Net {
    public class TcpConnection {
        public delegate void MessagePrintHandler(ELogLevel level, string msg);
        /// <summary>
        /// Raised from methods running on the caller's thread; socket callbacks report through
        /// ThreadedMessagePrint instead.
        /// </summary>
        public event MessagePrintHandler MessagePrint;
        public event MessagePrintHandler ThreadedMessagePrint;

        public delegate void MessageReceivedHandler(object protocol, StreamPacket packet);
        public event MessageReceivedHandler MessageReceived;

        public event EventHandler Connected;
        public event EventHandler Closed;

        private int _id;
        private byte[] _RECV_BUFFER;
        private Socket _sock;
        private BlowFish _blow;
        private DataBlockQueue _sendQueue = new DataBlockQueue();
        private bool _isSending;
        /// <summary>
        /// Holds objects queued by PushMessage, delivered through MessageReceived on the next
        /// Update while Running.
        /// </summary>
        private Queue<object> _receivedMessages = new Queue<object>();
        private IPacketizer _packetizer;
        /// <summary>
        /// Written both by caller-side methods and by socket callbacks; the Connected and Closing
        /// states that callbacks set are acted on at the next Update.
        /// </summary>
        private SocketState _state = SocketState.Closed;
        private ProtocolSetup _setup;
        private StreamWriter _writer;
        private System.IO.StringWriter _logWriter;

        public int id {
            get { return _id; }
        }

        public SocketState state {
            get { return _state; }
        }

        public Socket socket {
            get { return _sock; }
        }

        public TcpConnection(IPacketizer packetizer) : this(0, null, packetizer) { }

        /// <summary>
        /// When a socket is given, the connection is Running at once and starts receiving; without
        /// one it stays Closed until BeginConnect.
        /// </summary>
        public TcpConnection(int id, Socket sock, IPacketizer packetizer) {
            _id = id;
            _sock = sock;

            _packetizer = packetizer;
            _setup = new ProtocolSetup();

            // Each connection gets its own BlowFish instance with a fresh random IV, which GetIV
            // exposes and SetupKey replaces.
            _blow = new BlowFish("default.key");
            _blow.SetRandomIV();

            // Buffer for framing outgoing packets, starting at 524288 bytes and emptied by Reset
            // after each send.
            _writer = new StreamWriter(524288);

            if (_sock != null) {
                _state = SocketState.Running;
                _RECV_BUFFER = new byte[sock.ReceiveBufferSize];
                sock.BeginReceive(_RECV_BUFFER, 0, _RECV_BUFFER.Length, SocketFlags.None, _OnBeginReceive, sock);
            }
        }

        public byte[] GetIV() {
            return _blow.IV;
        }

        public void SetupKey(byte[] iv) {
            _blow.IV = iv;
        }

        public void BeginConnect(string address, int port) {
            try {
                // 建立新连接前断开旧连接
                Close();

                // An invalid address or a non-positive port returns with the state left Closed by
                // the Close above, so Update does nothing.
                if (string.IsNullOrEmpty(address) || port <= 0) {
                    _OnInternalPrint(ELogLevel.Error, "无效地址", string.Format("{0}:{1}", address, port));
                    return;
                }

                _state = SocketState.Connecting;
                // Only IPv4 is used. _OnBeginConnect sets Connected on a socket thread, and the
                // next Update runs OnConnected.
                _sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _sock.BeginConnect(address, port, _OnBeginConnect, _sock);
                _OnInternalPrint(ELogLevel.Info, "正在连接", string.Format("{0}:{1}", address, port));
            }
            catch (Exception ex) {
                // Setting Closing instead of closing here lets the next Update call Close, which
                // raises Closed.
                _state = SocketState.Closing;
                _OnInternalPrint(ELogLevel.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Formats one message as a three-digit serializer id, R for incoming or S for outgoing,
        /// the type name, a marker when nothing listens, and the serializer's own text; id 7 prints
        /// as 007. The StringWriter is reused and cleared around each use, and any exception goes
        /// to the Unity log rather than to the caller.
        /// </summary>
        private void OnMessagePrint(IPacketSerializer ser, object inst, bool isIncoming, bool hasListener) {
            try {
                if (MessagePrint != null) {
                    if (_logWriter == null) {
                        _logWriter = new System.IO.StringWriter();
                    }
                    else {
                        _logWriter.GetStringBuilder().Length = 0;
                    }
                    ser.OnMessagePrint(inst, _logWriter);
                    MessagePrint(ELogLevel.Info, string.Format("{0:000}:{1}/{2}{3}> {4}", ser.id, isIncoming ? 'R' : 'S', inst.GetType().Name, hasListener ? string.Empty : "*未监听", _logWriter.ToString()));
                    _logWriter.GetStringBuilder().Length = 0;
                }
            }
            catch (Exception ex) {
                Debug.LogError(ex);
            }
        }

        private void _OnInternalPrint(ELogLevel level, string title, string msg) {
            if (MessagePrint != null) {
                if (string.IsNullOrEmpty(title)) {
                    MessagePrint(level, msg);
                }
                else {
                    MessagePrint(level, string.Format("{0}>{1}", title, msg));
                }
            }
        }

        private void _OnInternalPrint(ELogLevel level, string msg) {
            _OnInternalPrint(level, null, msg);
        }

        /// <summary>
        /// Called from socket callbacks, which run outside Update.
        /// </summary>
        private void _OnInternalWarningThreaded(string msg) {
            if (ThreadedMessagePrint != null) {
                ThreadedMessagePrint(ELogLevel.Warning, msg);
            }
        }

        public void Update() {
            // Connecting has no case, so nothing happens until _OnBeginConnect moves the state on.
            switch (_state) {
                case SocketState.Running:
                _PullNetMessage();
                _PullLocalMessage();
                break;
                case SocketState.Connected:
                OnConnected();
                break;
                case SocketState.Closing:
                Close();
                break;
                case SocketState.Closed:
                break;
            }
        }

        /// <summary>
        /// The socket's own Connected flag decides between Running plus the Connected event, or
        /// Closing, which the next Update turns into Close.
        /// </summary>
        private void OnConnected() {
            if (_state != SocketState.Connected) {
                _OnInternalPrint(ELogLevel.Error, "错误状态跳转");
                return;
            }
            if (_sock.Connected) {
                _OnInternalPrint(ELogLevel.Info, "已连接", ToString());
                _state = SocketState.Running;
                if (Connected != null) {
                    Connected(this, EventArgs.Empty);
                }
            }
            else {
                _state = SocketState.Closing;
                _OnInternalPrint(ELogLevel.Error, "无法连接", ToString());
            }
        }

        private void _PullLocalMessage() {
            while (_receivedMessages.Count > 0) {
                object msg = _receivedMessages.Dequeue();
                // Null entries are dropped, and local messages are raised with a null packet,
                // while network messages always carry theirs.
                if (msg != null && MessageReceived != null) {
                    MessageReceived(msg, null);
                }
            }
        }

        public void PushMessage(object msg) {
            _receivedMessages.Enqueue(msg);
        }

        private void _PullNetMessage() {
            // Drains every packet the packetizer can return, fed by the receive callback since the
            // last Update.
            StreamPacket pkt = _packetizer.Pop();
            while (pkt != null) {
                try {
                    Debug.Log("收到协议: " + _setup.GetProtocolType(pkt.protocolID) + " " + pkt.protocolID.ToString("X") + " SessionID: " + pkt.sessionID);
                    // The protocol ID selects the message type through ProtocolSetup, and ProtoBuf
                    // reads the packet's stream into a new object; a failure is logged and the
                    // loop goes on to the next packet.
                    object messageObj = ProtoBuf.Serializer.NonGeneric.Deserialize(_setup.GetProtocolType(pkt.protocolID), pkt.stream);
                    if (MessageReceived != null) {
                        MessageReceived(messageObj, pkt);
                    }
                    pkt.Dispose();
                }
                catch (Exception ex) {
                    _OnInternalPrint(ELogLevel.Error, string.Format("处理异常 id:{0} len:{1} raw:{2}\n{3}", pkt.protocolID, pkt.len, string.Empty, ex));
                }
                pkt = _packetizer.Pop();
            }
        }

        private void _SendBytes(byte[] data) {
            if (data == null) {
                _OnInternalPrint(ELogLevel.Error, "data is null");
                return;
            }

            // Only one BeginSend may be pending at a time. Later data is queued and sent in order
            // by _OnBeginSend. Data sent while not Running stays queued and goes out, in order,
            // with the next send made once Running.
            lock (_sendQueue) {
                if (_isSending == false) {
                    if ((_sock != null) && (_state == SocketState.Running)) {
                        _sendQueue.PushBack(new DataBlock(data));
                        DataBlock block = _sendQueue.Pop();
                        _isSending = true;
                        // The block travels as the async state so _OnBeginSend can continue it
                        // after a partial send.
                        _sock.BeginSend(block.data, block.offset, block.size, SocketFlags.None, _OnBeginSend, block);
                    }
                    else {
                        _sendQueue.PushBack(new DataBlock(data));
                    }
                }
                else {
                    _sendQueue.PushBack(new DataBlock(data));
                }
            }
        }
        /// <summary>
        /// Frames the object as three big-endian Int32s (total length, protocol ID, session ID)
        /// followed by the ProtoBuf body. The length counts those twelve header bytes, so a 20-byte
        /// body is sent as a 32-byte frame with length 32. A null object sends nothing.
        /// </summary>
        public void SendPacketObject(int sessionID, ProtoBuf.IExtensible obj) {
            if (obj == null) {
                return;
            }
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                ProtoBuf.Serializer.NonGeneric.Serialize(ms, obj);

                byte[] datas = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(datas, 0, datas.Length);

                // _writer holds state from these writes until the Reset below, so calls to
                // SendPacketObject must not overlap.
                _writer.WriteInt32(datas.Length + 4 * 3);
                _writer.WriteInt32(_setup.GetProtocolID(obj.GetType()));
                _writer.WriteInt32(sessionID);
                _writer.WriteRawBytes(datas);

                _SendBytes(_writer.ToArray());
                Debug.Log("发出协议: " + obj.GetType() + " " + _setup.GetProtocolID(obj.GetType()).ToString("X") + " SessionID: "+sessionID);

                // MemoryStream.ToArray returned a separate copy to _SendBytes, so emptying the
                // writer here does not affect the queued data.
                _writer.Reset();
            }
        }

        public void Close() {
            // Returns early when already Closed, so Closed is raised once per close. The state is
            // set first so that socket callbacks failing during shutdown see it is no longer
            // Running.
            if (_state == SocketState.Closed) {
                return;
            }
            _state = SocketState.Closed;

            if (_sock != null) {
                if (_sock.Connected) {
                    _sock.Disconnect(false);
                }
                _sock.Close();
                _sock = null;
            }

            lock (_sendQueue) {
                // Pop returns an empty block once the queue is drained, so this discards every
                // pending send. Clearing _isSending lets the first send on a later connection
                // start at once.
                while (!_sendQueue.Pop().IsEmpty()) {
                }
                _isSending = false;
            }

            if (_logWriter != null) {
                _logWriter.Dispose();
                _logWriter = null;
            }

            // Discards partial data from this socket so it cannot mix with bytes from a later
            // connection.
            _packetizer.Clear();
            _OnInternalPrint(ELogLevel.Warning, "连接关闭");
            if (Closed != null) {
                Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on a socket thread. Connected is set even when the socket reports it is not
        /// connected, because OnConnected checks the socket again on the next Update and moves to
        /// Closing. Receiving starts here, before that Update.
        /// </summary>
        void _OnBeginConnect(IAsyncResult ar) {
            try {
                Socket cs = (Socket)ar.AsyncState;
                cs.EndConnect(ar);
                _state = SocketState.Connected;
                if (cs.Connected) {
                    _RECV_BUFFER = new byte[cs.ReceiveBufferSize];
                    cs.BeginReceive(_RECV_BUFFER, 0, _RECV_BUFFER.Length, SocketFlags.None, _OnBeginReceive, cs);
                }
                else {
                    _OnInternalWarningThreaded("connect fail");
                }
            }
            catch (Exception e) {
                _state = SocketState.Closing;
                _OnInternalWarningThreaded(e.ToString());
            }
        }

        void _OnBeginSend(IAsyncResult ar) {
            try {
                DataBlock cur = (DataBlock)ar.AsyncState;
                int send = _sock.EndSend(ar);
                // Zero bytes sent is treated as the peer closing the connection. _isSending stays
                // true until Close resets it, so later sends only queue.
                if (send == 0) {
                    _state = SocketState.Closing;
                    _OnInternalWarningThreaded(" !! OnSend: 服务器强行关闭连接");
                    return;
                }

                // The offset moves past the bytes the socket accepted; while the block still
                // reports a size above zero, the rest is sent from the new offset.
                cur.offset += send;
                if (cur.size > 0) {
                    _sock.BeginSend(cur.data, cur.offset, cur.size, SocketFlags.None, _OnBeginSend, cur);
                }
                else {
                    DataBlock next;
                    // Because this Pop and the clearing of _isSending share the lock with
                    // _SendBytes, new data either joins the queue before this Pop or finds
                    // _isSending false and starts its own send.
                    lock (_sendQueue) {
                        next = _sendQueue.Pop();
                        if (next.IsEmpty()) {
                            _isSending = false;
                        }
                    }
                    if (!next.IsEmpty()) {
                        _sock.BeginSend(next.data, next.offset, next.size, SocketFlags.None, _OnBeginSend, next);
                    }
                }
            }
            catch (Exception e) {
                // Only a Running connection moves to Closing. Errors caused by Close disposing the
                // socket arrive after the state is Closed, and changing it would make Update call
                // Close again and raise Closed twice.
                if (_state == SocketState.Running) {
                    _state = SocketState.Closing;
                    _OnInternalWarningThreaded(e.ToString());
                }
            }
        }

        void _OnBeginReceive(IAsyncResult ar) {
            try {
                Socket s = (Socket)ar.AsyncState;
                int recv = s.EndReceive(ar);
                if (recv > 0) {
                    // InputBytes finishes before the next BeginReceive, so _RECV_BUFFER is not
                    // refilled while being read; the packetizer is drained later by Update on
                    // another thread.
                    _packetizer.InputBytes(_RECV_BUFFER, 0, recv);
                    s.BeginReceive(_RECV_BUFFER, 0, _RECV_BUFFER.Length, SocketFlags.None, _OnBeginReceive, s);
                }
                else {
                    // Zero bytes from EndReceive means the peer closed the connection.
                    _state = SocketState.Closing;
                    _OnInternalWarningThreaded(" !! OnRecv: 服务器强行关闭连接");
                }
            }
            catch (Exception e) {
                if (_state == SocketState.Running) {
                    _state = SocketState.Closing;
                    _OnInternalWarningThreaded(e.ToString());
                }
            }
        }

        /// <summary>
        /// Frees only the log buffer, whatever the drain type; OnMessagePrint creates a new one the
        /// next time it is needed.
        /// </summary>
        public void OnMemorySuppress(EMemoryDrainType type) {
            if (_logWriter != null) {
                _logWriter.Dispose();
                _logWriter = null;
            }
        }

        public override string ToString() {
            // Shows the remote endpoint when a socket with one exists, otherwise a fixed name.
            return (_sock != null && _sock.RemoteEndPoint != null) ? _sock.RemoteEndPoint.ToString() : "TCPConnection";
        }
    }
}
