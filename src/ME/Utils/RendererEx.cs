/*
 * Runs a callback on each non-null material of a renderer. Reading materials gives the renderer
 * its own material instances, so edits made in the callback do not touch the shared assets.
 */
using System;
using UnityEngine;

namespace ME.Utils
{
    public static class RendererEx
    {
        public static void ForEachMaterial(this Renderer self, Action<Material> callback)
        {
            Material[] materials = self.materials;
            for (int i = 0, m = materials.Length; i < m; ++i)
            {
                Material mat = materials[i];
                if (mat != null)
                {
                    callback(mat);
                }
            }
        }
    }
}
