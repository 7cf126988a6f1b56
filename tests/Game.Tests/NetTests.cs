/*
 * Checks that StreamPacketizer rebuilds frames made by GameServer.Server.Frame from a login
 * message and a session id. It holds a partial frame until the rest of the bytes arrive, and it
 * splits one read carrying two frames into two packets popped in order. Pop gives null whenever no
 * whole frame is waiting.
 */
using System.IO;
using ME.Net;
using pelvavio.account;
using Xunit;

namespace Game.Tests
{
    public class NetTests
    {
        /// <summary>
        /// Reads the packet's protobuf body back into a login message.
        /// </summary>
        static MessageLogin Decode(StreamPacket pkt)
        {
            return ProtoBuf.Serializer.Deserialize<MessageLogin>(pkt.stream);
        }

        [Fact]
        public void Packetizer_JoinsPacketSplitOverTwoReads()
        {
            byte[] frame = GameServer.Server.Frame(new MessageLogin { account = "acc1", charid = 10001 }, 7);
            var packetizer = new StreamPacketizer();

            // Five bytes are less than one frame, so nothing can be popped yet.
            packetizer.InputBytes(frame, 0, 5);
            Assert.Null(packetizer.Pop());
            packetizer.InputBytes(frame, 5, frame.Length - 5);

            StreamPacket pkt = packetizer.Pop();
            Assert.Equal(7, pkt.sessionID);
            Assert.Equal((int)kAccount.kMessageAccount_Login_C, pkt.protocolID);
            // len counts the whole frame, header included.
            Assert.Equal((uint)frame.Length, pkt.len);
            Assert.Equal(10001, Decode(pkt).charid);
            Assert.Null(packetizer.Pop());
        }

        [Fact]
        public void Packetizer_SplitsTwoPacketsInOneRead()
        {
            byte[] a = GameServer.Server.Frame(new MessageLogin { account = "acc1", charid = 1 }, 1);
            byte[] b = GameServer.Server.Frame(new MessageLogin { account = "acc2", charid = 2 }, 2);
            var both = new MemoryStream();
            both.Write(a, 0, a.Length);
            both.Write(b, 0, b.Length);
            var packetizer = new StreamPacketizer();

            // InputBytes returns how many whole packets the bytes completed.
            Assert.Equal(2, packetizer.InputBytes(both.ToArray(), 0, (int)both.Length));

            Assert.Equal("acc1", Decode(packetizer.Pop()).account);
            Assert.Equal("acc2", Decode(packetizer.Pop()).account);
            Assert.Null(packetizer.Pop());
        }
    }
}
