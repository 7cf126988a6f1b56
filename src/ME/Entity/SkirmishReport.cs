/*
 * Records and replays a skirmish as a timeline of timed, typed events stored next to a battle
 * digest. SkirmishTimelineWriter appends records to an in-memory stream. SkirmishTimelineReader
 * replays them from a stream, stopping after a count taken from the digest. SkirmishReport ties
 * the two to a zlib-compressed file named after the battle id under the data path. A writer report
 * gathers events and saves or exports them, while a reader report inflates that file, which
 * SC_GetTimeline can first fetch from the server.
 */
using System;
using System.IO;

using ME.Utils;

using pelvavio;
using pelvavio.battle;

using UnityEngine;

namespace ME.Entity {
	/// <summary>
	/// Write-only timeline, so ReadEvent always reports no event.
	/// </summary>
	public class SkirmishTimelineWriter : ISkirmishTimeline {
		int _events = 0;
		MemoryStream _stream = new MemoryStream(1024 * 1024);
		
		public int GetEvents() {
			return _events;
		}

		public bool ReadEvent(out float time, out int index, out object evt) {
			time = 0;
			index = 0;
			evt = null;
			return false;
		}

		public void WriteTo(Stream stream) {
			_stream.WriteTo(stream);
		}

		/// <summary>
		/// Each record is 4 bytes of time in host byte order, then 4 bytes of id in network order
		/// (id 3 becomes 00 00 00 03). The protobuf body follows with a fixed 4-byte length prefix.
		/// Null events are logged and not counted.
		/// </summary>
		public bool WriteEvent(float time, object evt, int id) {
			if(evt == null) {
				Debug.LogWarningFormat("WriteEvent null @ {0}", time);
				return false;
			}

			_stream.Write(BitConverter.GetBytes(time), 0, 4);
			_stream.Write(BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(id)), 0, 4);
			ProtoBuf.Meta.RuntimeTypeModel.Default.SerializeWithLengthPrefix(_stream, evt, evt.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
			_events++;
			return true;
		}

		public void Close() {
			_stream.Close();
		}
	}

	/// <summary>
	/// Read-only timeline over a stream positioned at the first record; its write members do
	/// nothing.
	/// </summary>
	public class SkirmishTimelineReader : ISkirmishTimeline {
		int _allEvents = 0;
		int _readEvents = 0;
		System.IO.Stream _stream = null;
		byte[] _time_buf = new byte[4];
		byte[] _index_buf = new byte[4];
		
		public SkirmishTimelineReader(System.IO.Stream stream, int events) {
			_stream = stream;
			_allEvents = events;
		}

		public int GetEvents() {
			return _allEvents;
		}

		public bool ReadEvent(out float time, out int index, out object evt) {
			time = 0f;
			index = 0;
			evt = null;
			// The stream itself carries no count, so the total comes from the constructor,
			// normally the digest's events.
			if(_readEvents >= _allEvents) {
				return false;
			}
			try {
				_stream.Read(_time_buf, 0, 4);
				_stream.Read(_index_buf, 0, 4);
				time = BitConverter.ToSingle(_time_buf, 0);
				index = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_index_buf, 0));
				// The id selects a pooled instance of the registered class, and the body is
				// decoded into it. Any failure here, including an id with no class, is logged with
				// the record position and returns false.
				evt = ME.Entity.SkirmishEventFactory.Create(index);
				ProtoBuf.Meta.RuntimeTypeModel.Default.DeserializeWithLengthPrefix(_stream, evt, evt.GetType(), ProtoBuf.PrefixStyle.Fixed32, 0);
				_readEvents++;
				return true;
			} catch(Exception e) {
				Debug.LogError(e);
				Debug.LogErrorFormat("fail at event_position {0} id {1} time {2} type {3} _stream.pos {4}", _readEvents, index, time, ME.Entity.SkirmishEventFactory.GetEventType(index), _stream.Position);
				return false;
			}
		}

		public void WriteTo(Stream stream) {

		}

		public bool WriteEvent(float time, object evt, int id) {
			return false;
		}

		public void Close() {
			_stream.Close();
		}
	}

	public class SkirmishReport {
		public EventHandler digestChange = null;
		public EventHandler timelineChange = null;

		ClientBattleDigest _digest = null;

		ISkirmishTimeline _timeline = null;

		/// <summary>
		/// Stays true until CreateReader opens a timeline, so reads and Close act only on a reader
		/// report.
		/// </summary>
		bool _closed = true;

		public int sceneId {
			get { return _digest != null && _digest.enemy != null ? _digest.enemy.sceneid : 0; }
		}

		public long guid { get { return _digest == null ? 0 : _digest.battleid; } }

		//Pvp 分攻/防
		public ESkirmishCat cat {
			get {
				if(_digest == null || _digest.self == null) {
					return ESkirmishCat.Attack;
				}
				// Attack when the digest's self side is the local main player, Defense otherwise.
				return _digest.self.charid == PlayerManager.mainPlayer.guid ? ESkirmishCat.Attack : ESkirmishCat.Defense;
			}
		}

		/// <summary>
		/// True when the file for this battle exists; battleid 42 looks for &lt;data
		/// path&gt;/42.bin, and with no digest the name is 0.bin.
		/// </summary>
		public bool isContentReady {
			get { 
				var fn = string.Format("{0}/{1}", Consts.GetDataPath(), guid.ToString() + ".bin");
				return File.Exists(fn); 
			}
		}

		public static SkirmishReport Create() {
			SkirmishReport ret = new SkirmishReport();
			return ret;
		}

		public static SkirmishReport CreateWriter() {
			return new SkirmishReport() {
				_digest = new ClientBattleDigest(),
				_timeline = new SkirmishTimelineWriter()
			};
		}

		public static SkirmishReport CreateReader(ClientBattleDigest digest) {
			SkirmishReport ret = new SkirmishReport();
			ret._digest = digest;
			var fn = string.Format("{0}/{1}", Consts.GetDataPath(), ret.guid + ".bin");
			// The file must hold zlib data. If inflating gives nothing, the report stays closed
			// with no timeline.
			byte[] raw = File.ReadAllBytes(fn);
			byte[] content = null;
			ZlibHelper.Inflate(raw, out content);
			if(content == null) {
				Debug.LogErrorFormat("can not open report {0} dump: {1}", fn, Converter.Dump("RAW: ", raw, 10));
				ret._closed = true;
				return ret;
			}
			MemoryStream ms = new MemoryStream(content);
			try {
				ret._timeline = new SkirmishTimelineReader(ms, ret._digest.events);
				ret._closed = false;
			} catch(Exception e) {
				Debug.LogError(e);
				Debug.LogErrorFormat("can not open report {0} dump: {1}", fn, Converter.Dump("RAW: ", raw, 10));
				ret._closed = true;
				ms.Close();
			}

			return ret;
		}

		public ClientBattleDigest GetDigest() {
			return _digest;
		}

		/// <summary>
		/// Compresses the writer's recorded bytes for upload, and returns null when compression
		/// fails.
		/// </summary>
		public byte[] GetTimeline() {
			byte[] compressed = null;
			using(var ms = new MemoryStream()) {
				_timeline.WriteTo(ms);
				var timeline = ms.ToArray();
				if(ZlibHelper.Deflate(timeline, out compressed)) {
					Debug.LogFormat("save report._timeline.events: {0} size: {1}/{2}", _timeline.GetEvents(), compressed.Length, timeline.Length);
				} else {
					Debug.LogWarning("我操，压缩失败了");
				}
			}
			return compressed;
		}

		public bool ReadEvent(out float time, out int index, out object evt) {
			if(!_closed && _timeline != null) {
				try {
					return _timeline.ReadEvent(out time, out index, out evt);
				} catch(Exception e) {
					Debug.LogError(e);
					_timeline.Close();
					_closed = true;
				}
			}

			time = 0;
			index = 0;
			evt = null;
			return false;
		}

		/// <summary>
		/// The digest's count rises only when the timeline accepts the event, so it stays equal to
		/// the number of records a reader will expect.
		/// </summary>
		public void WriteEvent(float time, int id, object evt) {
			if(_timeline != null && _timeline.WriteEvent(time, evt, id)) {
				_digest.events++;
			}
		}

		/// <summary>
		/// Writes the same compressed form that CreateReader later inflates.
		/// </summary>
		public void Save() {
			var fn = string.Format("{0}/{1}", Consts.GetDataPath(), guid.ToString() + ".bin");
			using(var fs = File.Create(fn)) {
				byte[] content = null;
				using(var ms = new MemoryStream()) {
					_timeline.WriteTo(ms);
					var timeline = ms.ToArray();
					int lenb = timeline.Length;
					if(ZlibHelper.Deflate(timeline, out content)) {
						Debug.LogFormat("save report._digest.events: {0}/{1} file: {2} size: {3}/{4}", _digest.events, _timeline.GetEvents(), fn, content.Length, lenb);
					} else {
						Debug.LogWarning("我操，压缩失败了");
					}
				}
				fs.Write(content, 0, content.Length);
			}
		}

		public void SetupDigest(ClientBattleDigest digest) {
			_digest = digest;
		}

		/// <summary>
		/// Stores the bytes as received under the battle's file name, which CreateReader later
		/// inflates. guid must already come from a digest.
		/// </summary>
		public void SetupTimeline(byte[] timeline_bytes) {
			var fn = string.Format("{0}/{1}", Consts.GetDataPath(), guid.ToString() + ".bin");
			using(var fs = File.Create(fn)) {
				fs.Write(timeline_bytes, 0, timeline_bytes.Length);
			}
		}

		/// <summary>
		/// Takes the first digest of the next digest list notification and raises digestChange.
		/// </summary>
		public void SC_GetDigest() {
			GameConnection.Register<MessageBattleDigestListNoti>(delegate(object msg) {
				var recv = msg as MessageBattleDigestListNoti;
				if(recv != null && recv.digest != null && recv.digest.Count > 0) {
					SetupDigest(recv.digest[0]);
					if(digestChange != null) {
						digestChange(this, null);
					}
				}
			}, true);
		}

		/// <summary>
		/// Needs guid, so the digest must be set first. The reply is matched by the request's
		/// session id.
		/// </summary>
		public void SC_GetTimeline() {
			int sessionID = GameConnection.Send(new MessageGetBattleDetailReq {
				battleid = guid
			});
			GameConnection.RegisterWithSessionID<MessageSendBattleDetailNoti>(sessionID, delegate(object msg) {
				var recv = msg as MessageSendBattleDetailNoti;
				if(recv != null && recv.content != null) {
					SetupTimeline(recv.content);
					if(timelineChange != null) {
						timelineChange(this, null);
					}
				}
			}, true);
		}

		public void Close() {
			if(!_closed) {
				_closed = true;
				if(_timeline != null) {
					_timeline.Close();
				}
			}
		}
	}
}
