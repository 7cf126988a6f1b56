/*
 * Attribute that holds an integer version, which can be set by name when the attribute is applied.
 */
using System;

namespace ME.Scene
{
	// 这么做可以指定文件的版本特征
	public class SceneFormatAttribute : System.Attribute
	{
		public SceneFormatAttribute()
		{
		}
		public int version
		{
			get;
			set;
		}
	}
}
