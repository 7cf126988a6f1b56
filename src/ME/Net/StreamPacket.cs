/*
 * Holds one packet's length, protocol and session IDs and payload, plus a MemoryStream over the
 * whole payload array; Dispose closes that stream.
 */
using System;
using System.IO;
using UnityEngine;

namespace ME.Net {
	public class StreamPacket : IDisposable {
		public uint len;
		public int protocolID;
		public int sessionID;
		public byte[] data;
		public Stream stream;

		public StreamPacket(byte[] d, uint l, int p, int s) {
			this.data = d;
			this.len = l;
			this.protocolID = p;
			this.sessionID = s;
			this.stream = new MemoryStream(d, 0, d.Length);
		}

		public void Dispose() {
			this.stream.Close();
			this.stream.Dispose();
		}
	}
}
