/*
 * Describes one episode: its id, position, planet, required level, open and close times, loop,
 * script and drop id. A boss string is parsed into boss id to level pairs, and an optional task
 * list is held alongside. The constructor and Save both rebuild the boss map from the boss string.
 * Save writes the episode as an XML element with its tasks nested inside. ParseEquipments is a
 * separate static parser that groups material ids by profession.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using ME.Data;
using ME.Utils;
using UnityEngine;

namespace ME.Scene
{
	using EquipPart = Dictionary<pelvavio.Profession, List<int>>;

	public class EpisodeData {

		public int id;
		public int index;
		public int planet;
		public int needLevel;
		public string openTime;
		public string closeTime;
		public int loop;

		public string script;
		public string icon;
		public string boss;
		public int dropId;
		/// <summary>
		/// Created by the first AddTask; while null, the task getters report no tasks.
		/// </summary>
		private List<TaskData> _tasks = null;
		//*************key为bossId, value为bossLevel
		private Dictionary<int, int> _bosses = null;

		public int GetTaskCount()
		{
			return _tasks != null ? _tasks.Count : 0;
		}

		/// <summary>
		/// Gives null when there are no tasks or the index is out of range.
		/// </summary>
		public TaskData GetTaskByIndex( int index )
		{
			return _tasks != null && index >= 0 && index < _tasks.Count ? _tasks[index] : null;
		}

		public int GetBossCount()
		{
			return _bosses != null ? _bosses.Count : 0;
		}

		/// <summary>
		/// Key order follows the dictionary's enumeration, so index maps to a boss only by that
		/// order. An episode without bosses or an out-of-range index gives id 0 and level 0.
		/// </summary>
		public void GetBossByIndex( int index, out int id, out int level )
		{
			var keysList = _bosses != null ? new List<int>( _bosses.Keys ) : new List<int>();
			if( index < 0 || index >= keysList.Count )
			{
				id = 0;
				level = 0;
				return;
			}
			id = keysList[index];
			level = _bosses[id];
		}
		
		public EpisodeData(int id, int index, int planet, int needLevel, string script, string boss, int dropId, string openTime, string closeTime, int loop) {
			this.id = id;
			this.index = index;
			this.planet = planet;
			this.needLevel = needLevel;
			this.script = script;
			this.boss = boss;
			this.dropId = dropId;
			this.openTime = openTime;
			this.closeTime = closeTime;
			this.loop = loop;
			// Parsed here so boss lookups work before any Save.
			this._bosses = Converter.StringToDict (this.boss);
		}

		public void AddTask( ETaskType eTaskType, EBattleResult eTaskResult, ETaskHint eTaskHint, int a, int b, int objective )
		{
			if( _tasks == null )
			{
				_tasks = new List<TaskData>(2);
			}

            TaskData taskData = new TaskData();
            taskData.type = eTaskType;
			taskData.result = eTaskResult;
            taskData.hint = eTaskHint;
            taskData.a = a;
            taskData.b = b;
            taskData.objective = objective;
            _tasks.Add(taskData);
		}
        
        public void RemoveTask(int index)
        {
            if (_tasks != null)
		    {
			    _tasks.RemoveAt( index );
		    }
        }

		public void Save(XmlWriter xml) {
			xml.WriteStartElement ("episode");
			xml.WriteAttributeString ("id", id.ToString ());
			xml.WriteAttributeString ("planet", planet.ToString ());
			xml.WriteAttributeString ("needLevel", needLevel.ToString());
			xml.WriteAttributeString ("dropId", dropId.ToString());
			xml.WriteAttributeString ("openTime", openTime);
			xml.WriteAttributeString ("closeTime", closeTime);
			xml.WriteAttributeString ("loop", loop.ToString ());
			// boss and sc are written only when non-empty. The boss map is re-parsed from the
			// current string, so edits to boss take effect.
			if (!string.IsNullOrEmpty (boss)) {
				xml.WriteAttributeString ("boss", boss.ToString ());
				this._bosses = Converter.StringToDict (boss);
			}
			if (!string.IsNullOrEmpty (script)) {
				xml.WriteAttributeString ("sc", script);
			}
			if( _tasks != null )
			{
				for( int i=0, count=_tasks.Count; i<count; ++i )
				{
					_tasks[i].Save (xml);
				}
			}
			xml.WriteEndElement ();
		}

		/// <summary>
		/// Overwrites just these four fields; id, script, boss and tasks are kept.
		/// </summary>
		public void ImportRewards( int needLevel, string openTime, string closeTime, int loop )
		{
			this.needLevel = needLevel;
			this.openTime = openTime;
			this.closeTime = closeTime;
			this.loop = loop;
		}

		/// <summary>
		/// Reads comma-separated "profession|material" pairs and skips any entry that does not
		/// split into exactly two parts. Each part goes through Converter.Parse with 0 as its
		/// fallback argument. For example, "1|500,1|501,2|600" gives profession 1 with [500, 501]
		/// and profession 2 with [600]. Null or empty input gives an empty map.
		/// </summary>
		public static EquipPart ParseEquipments(string s) {
			EquipPart parts = new EquipPart ();
			if (!string.IsNullOrEmpty(s)) {
				string[] list = s.Split (',');
				for (int i = 0; i < list.Length; ++i) {
					string[] v = list[i].Split ('|');
					if (v.Length != 2) {
						continue;
					}
					pelvavio.Profession clazz = (pelvavio.Profession)Converter.Parse (v [0], 0);
					int material = Converter.Parse (v [1], 0);
					List<int> arr;
					// The first material for a profession creates its list; later ones are
					// appended in input order.
					if (!parts.ContainsKey (clazz)) {
						parts [clazz] = arr = new List<int> ();
					}
					else {
						arr = parts [clazz];
					}
					arr.Add (material);
				}
			}
			return parts;
		}
	}
}
