using System.Diagnostics;
using System.Threading;
using ME.Net;
using pelvavio.account;
using Xunit;

namespace Game.Tests
{
    public class TcpConnectionTests
    {
        [Fact]
        public void TcpConnection_GetsAccountInfoFromServer()
        {
            var server = new GameServer.Server();
            server.Start(0);
            try
            {
                server.AddCharacter("acc1", "Nova", pelvavio.Sex.enmSex_Female, pelvavio.Profession.enmProfession_Mage);
                var tcp = new TcpConnection(new StreamPacketizer());
                MessageAccountInfoNoti received = null;
                int sessionID = -1;
                tcp.Connected += (s, e) => tcp.SendPacketObject(0, new MessageGetAccountInfo { account = "acc1" });
                tcp.MessageReceived += (msg, pkt) => { received = msg as MessageAccountInfoNoti; sessionID = pkt.sessionID; };
                tcp.BeginConnect("127.0.0.1", server.Port);

                var watch = Stopwatch.StartNew();
                while (received == null && watch.ElapsedMilliseconds < 5000)
                {
                    tcp.Update();
                    Thread.Sleep(10);
                }
                tcp.Close();

                Assert.NotNull(received);
                Assert.Equal(0, sessionID);
                Assert.Single(received.account_infos);
                Assert.Equal("Nova", received.account_infos[0].name);
                Assert.True(received.account_infos[0].charid > 0);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
