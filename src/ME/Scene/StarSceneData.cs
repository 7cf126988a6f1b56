/*
 * Star scene record mapped from XML attributes. Assigning the soldiers attribute expands it into a
 * list of SoldierPosition entries. The tp attribute is stored in the ESceneKind field kind through
 * an int property.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;
using UnityEngine;

namespace ME.Scene
{
	[System.Serializable]
	public class StarSceneData : IdObject
	{
		public class SoldierPosition
		{
			public int 		id;
			public Vector3	position;
			public Vector3	forward;
			public int		group;
		}

		private string _soldiers;

		[XmlAttribute ("sd")]
		public string			soldiers
		{
			get { return _soldiers; }
			set
			{
				_soldiers = value;
				
				// Clearing first makes each assignment replace the previous layout instead of
				// appending to it.
				soldierPositions.Clear();
				// Entries are separated by ';', each holding up to four '|' fields: id, position,
				// forward, group. Missing trailing fields keep their defaults, so "5" yields id 5
				// with zero vectors and group 0. Every segment, including an empty one, adds an
				// entry.
				var posArray = _soldiers.Split(';');
				int iPosArrayLength = posArray.Length;
				for (int i = 0; i < iPosArrayLength; i++)
				{
					var subArray = posArray[i].Split('|');
					int subArrayLength = subArray.Length;
					SoldierPosition sp = new SoldierPosition();
					if (subArrayLength > 0)
					{
						sp.id = Converter.Parse(subArray[0], 0);
					}
					if (subArrayLength > 1)
					{
						sp.position = Converter.Parse(subArray[1], Vector3.zero);
					}
					if (subArrayLength > 2)
					{
						sp.forward = Converter.Parse(subArray[2], Vector3.zero);
					}
					if (subArrayLength > 3)
					{
						sp.group = Converter.Parse(subArray[3], 0);
					}
					soldierPositions.Add(sp);
				}
			}
		}
		[XmlAttribute ("icon")]	public string			icon;
		[XmlAttribute ("ck")]	public int				costType;
		[XmlAttribute ("cc")]	public int				collect;
		[XmlAttribute ("tp")]
		public int				type
		{
			get { return (int)kind; }
			set { kind = (ESceneKind)value; }
		}

		[XmlAttribute ("fd")]	public int				foodLimit;

		[XmlIgnore] public ESceneKind		kind;
		[XmlIgnore] public List<SoldierPosition> soldierPositions = new List<SoldierPosition>();
	}
}
