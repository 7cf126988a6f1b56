/*
 * Keeps one chapter's episodes in order. It adds them with their position as index, finds them by
 * index or id, and writes them as one chapter XML element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using ME.Data;
using ME.Utils;

namespace ME.Scene {
	public class ChapterData {
		private List<EpisodeData> _episodes = new List<EpisodeData>();

		public ChapterData() {}

		public int  size { get { return _episodes.Count; } }

		public override string ToString () {
			return string.Format ("size:{0}", size);
		}

		public EpisodeData GetValue(int index)
		{
			return (index >= 0 && index < _episodes.Count) ? _episodes[index] : null;
		}

		public EpisodeData GetEpisodeByID( int episodeID )
		{
			for( int i=0,count=_episodes.Count; i<count; ++i )
			{
				if( _episodes[i].id == episodeID )
				{
					return _episodes[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false for an out-of-range index. Later episodes shift down in the list, but
		/// their index fields keep the values given at Add.
		/// </summary>
		public bool Delete (int index) {
			if (index >= 0 && index < _episodes.Count) {
				_episodes.RemoveAt (index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The new episode's index is the count before adding, so the first gets 0.
		/// </summary>
		public EpisodeData Add (int id, int planet, int needLevel, string script, string boss, int dropId, string openTime, string closeTime, int loop) {
			EpisodeData data = new EpisodeData (id, _episodes.Count, planet, needLevel, script, boss, dropId, openTime, closeTime, loop);
			_episodes.Add (data);
			return data;
		}

		public void Save (XmlWriter xml) {
			xml.WriteStartElement ("chapter");
			for (int i = 0, count = _episodes.Count; i < count; i++) {
				_episodes[i].Save (xml);
			}
			xml.WriteEndElement ();
		}

		/// <summary>
		/// Unknown ids are ignored. Otherwise only the required level, time window and loop of the
		/// first episode with that id are overwritten.
		/// </summary>
		public void ImportRewards( int id, int needLevel, string openTime, string closeTime, int loop )
		{
			EpisodeData episode = GetEpisodeByID( id );
			if( episode == null )
			{
				return;
			}

			episode.ImportRewards( needLevel, openTime, closeTime, loop );
		}
	}
}
