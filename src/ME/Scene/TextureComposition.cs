/*
 * A Unity ScriptableObject holding an array of entries, each pairing a layer number with a texture
 * and a GameObject, plus an outPath object reference.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Scene
{
    public class TextureComposition : ScriptableObject
    {
        [System.Serializable]
        public class TextureInfo
        {
            public int layer;
            public Texture2D texture;
            public GameObject fx;
        }
        public Object outPath;
        public TextureInfo[] list;
    }
}
