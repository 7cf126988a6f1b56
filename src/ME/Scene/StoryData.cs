/*
 * Loads chapters and their episodes from XML text into an ordered list, answers lookups by chapter
 * and episode index or by episode id, and writes the chapters back out. Open reads the text at the
 * stored path and hands it to Load, which clears the list and walks the document. Each chapter
 * element becomes a ChapterData, each episode inside it an EpisodeData, and each task inside an
 * episode a task entry on that episode.
 */
using System;
using System.Xml;
using ME.Data;
using ME.Utils;
using ME.Assets;
using ME.Language;


namespace ME.Scene
{
	/// <summary>
	/// 故事数据
	/// </summary>
	public class StoryData : ObjectList<ChapterData>
	{
		public StoryData(string path) : base(path)
		{
		}

		/// <summary>
		/// Returns null when the chapter is absent; otherwise it returns whatever the chapter
		/// returns for ep.
		/// </summary>
		public EpisodeData GetData(int ch, int ep)
		{
			ChapterData chapter = this.GetValue(ch);
			return chapter != null ? chapter.GetValue(ep) : null;
		}

		/// <summary>
		/// Counts the chapters before the first one that contains the episode; if none contains it,
		/// the result equals the chapter count.
		/// </summary>
		public int GetChapterIndexByEpisodeID(int episodeID)
		{
			int index = 0;
			bool find = false;

			this.ForEach((ChapterData cd) => {
				var ed = cd.GetEpisodeByID(episodeID);
				if(ed != null)
				{
					find = true;
				}
				if(!find)
				{
					index ++ ;
				}
			});
			return index;
		}

		/// <summary>
		/// Every chapter is scanned, so if several hold the id, the last one found is returned; the
		/// result is null when none do.
		/// </summary>
		public EpisodeData GetEpisodeByID(int episodeID)
		{
			EpisodeData data = null;
			this.ForEach((ChapterData cd) => {
				var ed = cd.GetEpisodeByID(episodeID);
				if(ed != null)
				{
					data = ed;
				}
			});
			return data;
		}

		public override ObjectList<ChapterData> Open()
		{
			Load(TextAssetReader.Read(this.path));
			return this;
		}

		public void Save(XmlWriter xml)
		{
			xml.WriteStartDocument();
			xml.WriteStartElement("root");
			this.ForEach(chapter => {
				chapter.Save(xml);
			});
			xml.WriteEndElement();
		}

		public void Load(string text)
		{
			// The list is cleared first, so empty or null text leaves an empty list.
			Clear();
			if(string.IsNullOrEmpty(text))
			{
				return;
			}

			using(System.IO.StringReader sr = new System.IO.StringReader(Converter.StripBOM(text)))
			{
				using(XmlReader xml = XmlReader.Create(sr))
				{
					while(xml.Read())
					{
						ReadChapter(xml, "chapter");
					}
				}
			}
		}

		void ReadChapter(XmlReader xml, string escape)
		{
			// Anything other than the matching start element is ignored; an empty chapter element
			// still adds a chapter.
			if(xml.NodeType == XmlNodeType.Element && xml.Name == escape)
			{
				ChapterData c = new ChapterData();
				this.AddValue(c);
				if(!xml.IsEmptyElement)
				{
					while(xml.Read())
					{
						ReadEpisode(xml, c, "episode");
						if(xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
							break;
					}
				}
			}
		}

		void ReadEpisode(XmlReader xml, ChapterData chapter, string escape)
		{
			if(xml.NodeType == XmlNodeType.Element && xml.Name == escape)
			{
				int id = Converter.Parse(xml["id"], 0);
				int planet = Converter.Parse(xml["planet"], 0);
				int lv = Converter.Parse(xml["needLevel"], 0);
				string scene = xml["sc"];
				string boss = xml["boss"];
				int drop = Converter.Parse(xml["dropId"], 0);
				string openTime = xml["closeTime"];
				string closeTime = xml["openTime"];
				int loop = Converter.Parse(xml["loop"], 0);
				EpisodeData episode = chapter.Add(id, planet, lv, scene, boss, drop, closeTime, openTime, loop);
				if(!xml.IsEmptyElement)
				{
					while(xml.Read())
					{
						// The episode ends at its own end tag; any child element other than task
						// is skipped.
						if(xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
							break;
						if(xml.NodeType == XmlNodeType.Element)
						{
							switch(xml.Name)
							{
							case "task":
								int type = Converter.Parse(xml["type"], 0);
								int result = Converter.Parse(xml["result"], 0);
								int hint = Converter.Parse(xml["hint"], 0);
								int a = Converter.Parse(xml["a"], 0);
								int b = Converter.Parse(xml["b"], 0);
								int objective = Converter.Parse(xml["objective"], 0);
								episode.AddTask((ETaskType)type, (EBattleResult)result, (ETaskHint)hint, a, b, objective);
								break;
							}
						}
					}
				}
			}
		}
	}
}
