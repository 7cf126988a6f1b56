/*
 * Scene description read from XML attributes: type, size, camera, tile and texture settings, sky,
 * decals, static objects and effect ids for load, ready, begin, end, win and lose. The class only
 * maps values and holds no logic.
 */
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;
using UnityEngine.Audio;

namespace ME.Scene
{
	[System.Serializable]
	public class SceneData : IdObject
	{
		[XmlAttribute]	public ESceneType 	type;
		[XmlAttribute]	public int 			variant;
		[XmlAttribute]	public int 			size;
		[XmlAttribute]	public int	 		cull;
		[XmlAttribute]	public string 		layer;
		[XmlAttribute]	public int	 		camera;
		[XmlAttribute]	public string		tile;
		[XmlAttribute]	public string		texture;
		[XmlAttribute]	public int	 		texWidth;
		[XmlAttribute]	public int	 		texHeight;
		[XmlAttribute]	public string		script;
		[XmlAttribute]	public string		icon;
		[XmlAttribute]	public string 		decals;
		[XmlAttribute]	public string 		sky;
		[XmlAttribute]	public string 		sky_cam;

		[XmlAttribute("so")] public string  static_obj;

		/// <summary>
		/// The Sf attribute is read and written as an int. This property casts to and from
		/// sound_flags, which is itself excluded from XML.
		/// </summary>
		[XmlAttribute("Sf")]
		public int				sound_flags_xml
		{
			get { return (int)sound_flags; }
			set { sound_flags = (ESoundFlags)value; }
		}

		[XmlAttribute("f_l")] public int 	load_fx;
		[XmlAttribute("f_r")] public int 	ready_fx;
		[XmlAttribute("f_b")] public int 	begin_fx;
		[XmlAttribute("f_e")] public int 	end_fx;

		[XmlAttribute("fW")] public int 	win_fx;
		[XmlAttribute("fL")] public int 	lose_fx;
		
		[XmlIgnore]
		public ESoundFlags		sound_flags;
		
		[XmlAttribute] 						public ESceneKind 	kind;
		
		[XmlAttribute ("gh")] public bool 	goHome;

	}
}
