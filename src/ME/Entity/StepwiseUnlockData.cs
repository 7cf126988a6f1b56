/*
 * Describes one stepwise unlock entry: which soldier or building it concerns, the mission that
 * opens it, and the NPC portrait and dialog shown.
 */
namespace ME.Entity
{
	using System;
	using ME.Data;

	/// <summary>
	/// Marked only for XML; with no ProtoContract these fields are read solely through their
	/// XmlAttribute names.
	/// </summary>
	[Serializable]
	public class StepwiseUnlockData : IdObject
	{
		[System.Xml.Serialization.XmlAttribute("type")]
		public int type;
		// 1：副本    2：唤灵塔
		[System.Xml.Serialization.XmlAttribute("sys")]
		public int system;
		[System.Xml.Serialization.XmlAttribute("sid")]
		public int soldierID;
		[System.Xml.Serialization.XmlAttribute("bid")]
		public int buildingID;
		[System.Xml.Serialization.XmlAttribute("open")]
		public int openMission;
		[System.Xml.Serialization.XmlAttribute("sname")]
		public int speakerNPCID;
		[System.Xml.Serialization.XmlAttribute("pic")]
		public string speackerPortrait;
		[System.Xml.Serialization.XmlAttribute("dialog")]
		public int speakerDialog;
	}
}
