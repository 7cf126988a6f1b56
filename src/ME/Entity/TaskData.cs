using System;
using System.Collections.Generic;
using ME.Utils;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the mission table: who gives and takes it, its dialogs, its target and reward.
	/// target holds the server's quest target type; tarParam its argument (an item id for
	/// TaskItem, "x,missionId" for the limited missions).
	/// </summary>
	[Serializable]
	public class TaskData : ME.Data.IdObject {
		public enum TaskTarget
		{
			TaskItem = 0,
			LimitedMissionWithLimitedClass = 3,
		}

		[XmlA] public int type;
		[XmlA] public string taskName;
		[XmlA] public string taskDetail;
		[XmlA] public string targetDetail;
		[XmlA] public int needLevel;
		[XmlA] public int preposingID;
		[XmlA] public int acceptNPC;
		[XmlA] public int handinNPC;
		[XmlA] public int dialogAccept;
		[XmlA] public int dialogDoing;
		[XmlA] public int dialogHandIn;
		[XmlA] public int target;
		[XmlA] public int tarNumber;
		[XmlA] public string tarParam;
		[XmlI] public Dictionary<int, int> rewardDic = new Dictionary<int, int>();
		[XmlA("reward")] public string rewardXml {
			get { return _rewardXml; }
			set { _rewardXml = value; rewardDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _rewardXml;

		public TaskTarget GetTaskTarget() {
			return (TaskTarget)target;
		}
	}

	/// <summary>
	/// A row of the sound table: a name the code plays it by and the clip's path.
	/// </summary>
	[Serializable]
	public class SoundData : ME.Data.IdObject {
		[XmlA] public string path;
	}
}
