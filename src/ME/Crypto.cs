/*
 * Encrypts a byte array with a fresh IV and returns a single self-describing blob. Decrypt reads
 * that blob back as a stream of plaintext. The layout is [IV length][IV]. When no key was given,
 * it continues with [pad count][that many random bytes][key length][key]. The ciphertext always
 * comes last. The byte[] and string Decrypt overloads pass a null key, so they only read blobs
 * written by Encrypt(data), which embed their own key.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ME
{
    public static class Crypto 
    {
        /// <summary>
        /// Scratch buffer shared by every call of Decrypt(byte[]) for copying the stream in 5 KB
        /// chunks.
        /// </summary>
        private static byte[] _buffer = new byte[1024 * 5];

        public static int RandomRange(int b)
        {
            return new System.Random().Next(b);
        }
        public static byte[] Encrypt(byte[] data)
        {
            return Encrypt(data, null);
        }

		/// <summary>
		/// With a caller key, the key is not written into the output, so the same key must be
		/// passed to Decrypt(data, key).
		/// </summary>
		public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var cipher = Rijndael.Create())
            {
                cipher.GenerateIV();
				if (key == null) {
					cipher.GenerateKey ();
				} else {
					cipher.Key = key;
				}
				using (var enc = cipher.CreateEncryptor())
                using (var ms = new MemoryStream())
                using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();
					var random = RandomRange(16);
					// Exact output size. With a generated key, take a 16-byte IV, a 32-byte key, 5
					// pad bytes and 32 bytes of ciphertext: 32 + 1 + 16 + (32 + 1 + 5 + 1) = 88.
					var bytes = new byte[ms.Length + 1 + cipher.IV.Length + (key == null ? (cipher.Key.Length + 1 + random + 1) : 0)];
					using (var src = new MemoryStream(bytes)) {
						src.WriteByte((byte)cipher.IV.Length);
                        src.Write(cipher.IV, 0, cipher.IV.Length);
						if (key == null) {
							src.WriteByte ((byte)random);
							// The pad bytes are random values below 32 and are skipped on decrypt,
							// so the key does not sit at a fixed offset.
							for (int i = 0; i < random; ++i) {
								src.WriteByte ((byte)RandomRange(32));
							}
							src.WriteByte ((byte)cipher.Key.Length);
							src.Write (cipher.Key, 0, cipher.Key.Length);
						}
						ms.WriteTo (src);
						src.Close ();
					}
					cs.Close();
                    return bytes;
                }
            }
        }

        public static byte[] Decrypt(byte[] data)
        {
            using (var stream = Decrypt(data, null))
            using (var dest = new MemoryStream())
            {
                int len = 0;
                while ((len = stream.Read(_buffer, 0, _buffer.Length)) > 0)
                {
                    dest.Write(_buffer, 0, len);
                }
                dest.Flush();
                return dest.ToArray();
            }
        }

        public static string DecryptToString(byte[] data)
        {
            using (var stream = Decrypt(data, null))
            using (var dest = new StreamReader(stream))
            {
                return dest.ReadToEnd();
            }
        }

		/// <summary>
		/// Only the header reader is disposed here. The returned CryptoStream reads from its own
		/// MemoryStream over the same array and belongs to the caller.
		/// </summary>
		public static Stream Decrypt(byte[] data, byte[] key)
        {
			using (var src = new MemoryStream (data)) {
				var iv = new byte[src.ReadByte ()];
				var _key = key;
				var random = 0;
				src.Read (iv, 0, iv.Length);
				if (key == null) {
					random = src.ReadByte ();
					for (int i = 0; i < random; ++i) {
						src.ReadByte ();
					}
					key = new byte[src.ReadByte ()];
					src.Read (key, 0, key.Length);
				}
				// Start of the ciphertext, matching the header Encrypt wrote. It is the IV bytes
				// plus their length byte, plus (with an embedded key) the key bytes, key length
				// byte, pad bytes and pad count byte.
				var ofs = (iv.Length + 1) + (_key == null ? (key.Length + 1 + random + 1) : 0);
				var srcC = new MemoryStream (data, ofs, data.Length - ofs);
				var cipher = Rijndael.Create();
				cipher.IV = iv;
				cipher.Key = key;
				var dec = cipher.CreateDecryptor();
				return new CryptoStream(srcC, dec, CryptoStreamMode.Read);
			}
        }
    }
}
