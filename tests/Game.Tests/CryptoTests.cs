/*
 * Checks that Crypto.Encrypt gives bytes unlike the plain text that decrypt back to it, both with
 * no key argument and with a caller's 32-byte key, and that a buffer one byte short makes
 * decryption throw.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ME;
using Xunit;

namespace Game.Tests
{
    public class CryptoTests
    {
        private static readonly byte[] Text = Encoding.UTF8.GetBytes("save slot 1: level 12, gold 3400");

        [Fact]
        public void RoundTripsWithTheKeyInsideTheBuffer()
        {
            var sealedData = Crypto.Encrypt(Text);
            Assert.NotEqual(Text, sealedData);
            Assert.Equal(Text, Crypto.Decrypt(sealedData));
            Assert.Equal("save slot 1: level 12, gold 3400", Crypto.DecryptToString(sealedData));
        }

        [Fact]
        public void RoundTripsWithAGivenKey()
        {
            var key = new byte[32];
            for (var i = 0; i < key.Length; ++i) key[i] = (byte) (i * 7);
            var sealedData = Crypto.Encrypt(Text, key);

            // With a key, Decrypt returns a stream rather than an array, so it is copied into a
            // MemoryStream before comparing.
            using (var stream = Crypto.Decrypt(sealedData, key))
            using (var dest = new MemoryStream())
            {
                stream.CopyTo(dest);
                Assert.Equal(Text, dest.ToArray());
            }
        }

        [Fact]
        public void RefusesACorruptedBuffer()
        {
            var sealedData = Crypto.Encrypt(Text);
            var cut = new byte[sealedData.Length - 1];
            Array.Copy(sealedData, cut, cut.Length);
            // ThrowsAny passes for CryptographicException or any subtype, so the exact failure is
            // not pinned.
            Assert.ThrowsAny<CryptographicException>(() => Crypto.Decrypt(cut));
        }
    }
}
