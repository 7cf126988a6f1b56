/*
 * Holds one episode task and writes it as a task element whose attribute names match the ones
 * StoryData reads back.
 */
using System.Xml;


namespace ME.Scene
{
	/// <summary>
	/// 任务数据
	/// </summary>
	public class TaskData
	{
		public ETaskType type;
		public EBattleResult result;
		public ETaskHint hint;
		public int a;
		public int b;
		public int objective;

		public void Save(XmlWriter xml)
		{
			xml.WriteStartElement("task");
			// Enums are written as their integer values, which the reader casts back.
			xml.WriteAttributeString("type", ((int)this.type).ToString());
			xml.WriteAttributeString("result", ((int)this.result).ToString());
			xml.WriteAttributeString("hint", ((int)this.hint).ToString());
			xml.WriteAttributeString("a", this.a.ToString());
			xml.WriteAttributeString("b", this.b.ToString());
			xml.WriteAttributeString("objective", this.objective.ToString());
			xml.WriteEndElement();
		}
	}
}
