using System;
using System.Security.Cryptography;
using System.Text;

namespace ME.Net
{
    /// <summary>
    /// Blowfish key and 8-byte CBC initialisation vector of a connection. The IV is exchanged with
    /// the peer through TcpConnection.GetIV and SetupKey.
    /// </summary>
    public class BlowFish
    {
        private const int BLOCK_SIZE = 8;

        private byte[] _key;
        private byte[] _iv = new byte[BLOCK_SIZE];

        public BlowFish(string key)
        {
            _key = Encoding.UTF8.GetBytes(key);
        }

        public byte[] IV
        {
            get { return _iv; }
            set { _iv = value; }
        }

        public void SetRandomIV()
        {
            _iv = new byte[BLOCK_SIZE];
            RandomNumberGenerator.Fill(_iv);
        }
    }
}
