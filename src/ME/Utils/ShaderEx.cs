/*
 * Caches integer IDs for shader property names once, in the static constructor that runs before
 * the class is first used. Material calls can then pass an ID instead of a property name string.
 */
using UnityEngine;

namespace ME.Utils
{
    public static class ShaderEx
    {
        /// <summary>
        /// Each ID matches the property name with the same stem; for example, ColorID is the ID for
        /// _Color.
        /// </summary>
        public static int TintColorID;
        public static int ParameterID;
        public static int BloomID;
        public static int AmountID;
        public static int ColorID;
        public static int AddColorID;
        public static int LuminanceID;
        public static int PColorID;
        public static int OutlineID;
        public static int OutlineColorID;

        static ShaderEx()
        {
            TintColorID = Shader.PropertyToID("_TintColor");
            ParameterID = Shader.PropertyToID("_Parameter");
            LuminanceID = Shader.PropertyToID("_Luminance");
            BloomID = Shader.PropertyToID("_Bloom");
            AmountID = Shader.PropertyToID("_Amount");
            ColorID = Shader.PropertyToID("_Color");
            AddColorID = Shader.PropertyToID("_AddColor");
            PColorID = Shader.PropertyToID("_PColor");
            OutlineID = Shader.PropertyToID("_Outline");
            OutlineColorID = Shader.PropertyToID("_OutlineColor");
        }
    }
}
