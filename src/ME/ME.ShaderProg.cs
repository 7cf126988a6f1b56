/*
 * Collects shader names as string constants and caches seven Shader objects looked up by name. The
 * string constants are only names, while the static Shader fields stay null until Initialize runs.
 * Any shader that Shader.Find cannot locate leaves its field null even afterwards.
 */
using UnityEngine;

namespace ME
{
	/// <summary>
	/// 着色器名称及引用
	/// </summary>
	public static class ShaderProg
	{
		// shaders
		public const string Decals						= "ME/Scene/Shadow";
		public const string Bitmap						= "ME/Scene/Bitmap";
		public const string BitmapNoFog					= "ME/Scene/Bitmap (P)";
		public const string Toon						= "ME/Scene/Toon";
		public const string ToonNoFog					= "ME/Scene/Toon (P)";
		public const string Ghost						= "ME/Fx/Ghost";
		/// <summary>
		/// The Hidden/ prefix keeps these three shaders out of Unity's shader menu on materials.
		/// </summary>
		public const string Grayscale						= "Hidden/ME/Fx/Grayscale";
		public const string Sepiatone						= "Hidden/ME/Fx/Sepiatone";
		public const string Reversed						= "Hidden/ME/Fx/Reversed";
		/// <summary>
		/// Additive_ and Additive are different shaders, one under ME/ and one under Mobile/,
		/// despite their nearly identical names.
		/// </summary>
		public const string Additive_						= "ME/Transparent/Additive";
		public const string Additive						= "Mobile/Particles/Additive";
		public const string AdditiveColor					= "Mobile/Particles/Additive Color";
		public const string UIAdditive						= "ME/UI/Particles/Additive";
		public const string Blended_1						= "ME/Transparent/Blend +1";
		public const string BlendedGray						= "ME/Transparent/Blend Gray";
		public const string BlendedPlus						= "ME/Transparent/Blend Plus";
		public const string Blended						    = "ME/Transparent/Blend";
		public const string AlphaBlended					= "Mobile/Particles/Alpha Blended";
		public const string AlphaBlendedColor				= "Mobile/Particles/Alpha Blended Color";
		public const string UIAlphaBlended					= "ME/UI/Particles/Alpha Blended";
		
		public static Shader Decorator						= null;
		public static Shader Entity							= null;
		public static Shader EntityExtra					= null;
		public static Shader EntityOutlined					= null;
		public static Shader EntityExtraOutlined			= null;
		public static Shader EntityNoFog					= null;
		public static Shader Terrain						= null;
		
		/// <summary>
		/// Shader.Find only finds shaders present in the build. Calling this again simply repeats
		/// all seven lookups and overwrites the fields.
		/// </summary>
		public static void Initialize()
		{
			// keep references to shaders
			Decorator					= Shader.Find("ME/Scene/Decorator");
			Entity						= Shader.Find("ME/Scene/Entity");
			EntityExtra					= Shader.Find("ME/Scene/Entity Extra");
			EntityOutlined				= Shader.Find("ME/Scene/Entity (Outlined)");
			EntityExtraOutlined			= Shader.Find("ME/Scene/Entity Extra (Outlined)");
			EntityNoFog					= Shader.Find("ME/Scene/Entity (P)");
			Terrain						= Shader.Find("ME/Scene/Terrain");
		}
		
	}//class ShaderProg
	
}//namespace ME

//- eof -
