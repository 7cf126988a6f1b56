/*
 * Wraps one Unity Renderer and snapshots its shared material array at construction, so tinting
 * changes can be undone later. The color setters write either to per-renderer material instances
 * or to the shared materials, and packed uint colors go through ColorEx.ARGB first. Restore
 * destroys the instance materials that are not in the snapshot and reassigns the snapshot.
 */
using System;
using UnityEngine;

namespace ME.Assets.Proxy
{
    using ME.Utils;

    public class RendererSlot
    {
        private Renderer _renderer;
        /// <summary>
        /// Taken once in the constructor; Contains and Restore compare against it, so later changes
        /// to the renderer's shared materials are not reflected.
        /// </summary>
        private Material[] _sharedMaterials;

        public RendererSlot(Renderer renderer)
        {
            _renderer = renderer;
            // A null renderer throws here, because the constructor reads through it without a
            // check.
            _sharedMaterials = _renderer.sharedMaterials;
        }

        public Renderer renderer
        {
            get { return _renderer; }
        }

        public Material[] materials
        {
            // Reading Renderer.materials makes Unity create per-renderer copies, so this getter
            // and the non-shared setters allocate materials that Restore later destroys.
            get { return _renderer.materials; }
        }

        public Material[] sharedMaterials
        {
            get { return _renderer.sharedMaterials; }
        }

        public bool isSkinned
        {
            get { return (_renderer is SkinnedMeshRenderer); }
        }

        public bool enabled
        {
            // Only this property guards against a missing renderer; every other member
            // dereferences _renderer directly.
            get { return (_renderer != null) && _renderer.enabled; }
            set { if (_renderer != null) _renderer.enabled = value; }
        }

        public void SetColor(Color color)
        {
            _SetColor(_renderer.materials, color);
        }

        public void SetColor(int id, Color color)
        {
            _SetColor(_renderer.materials, id, color);
        }

        public void SetSharedColor(Color color)
        {
            _SetColor(_renderer.sharedMaterials, color);
        }

        public void SetSharedColor(int id, Color color)
        {
            _SetColor(_renderer.sharedMaterials, id, color);
        }

        public void SetColor(uint color)
        {
            _SetColor(_renderer.materials, color);
        }

        public void SetColor(int id, uint color)
        {
            _SetColor(_renderer.materials, id, color);
        }

        public void SetSharedColor(uint color)
        {
            _SetColor(_renderer.sharedMaterials, color);
        }

        public void SetSharedColor(int id, uint color)
        {
            _SetColor(_renderer.sharedMaterials, id, color);
        }

        private void _SetColor(Material[] mats, uint color)
        {
            _SetColor(mats, (Color)ColorEx.ARGB(color));
        }

        private void _SetColor(Material[] mats, int id, uint color)
        {
            _SetColor(mats, id, (Color)ColorEx.ARGB(color));
        }

        /// <summary>
        /// Empty arrays are skipped; a null entry in mats would throw before the later entries are
        /// set.
        /// </summary>
        private void _SetColor(Material[] mats, Color color)
        {
            int len = mats.Length;
            if (len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    mats[i].color = color;
                }
            }
        }

        /// <summary>
        /// id is a shader property ID passed to Material.SetColor, and every material in the array
        /// gets that same property set.
        /// </summary>
        private void _SetColor(Material[] mats, int id, Color color)
        {
            int len = mats.Length;
            if (len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    mats[i].SetColor(id, color);
                }
            }
        }

        public void ForEachMaterial(Action<Material> callback)
        {
            Material[] mats = _renderer.materials;
            int len = mats.Length;
            if (len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    callback(mats[i]);
                }
            }
        }

        /// <summary>
        /// Compares with Unity's Object equality against the snapshot, so only the exact original
        /// shared material objects count as found.
        /// </summary>
        private bool Contains(Material find)
        {
            if (_sharedMaterials != null)
            {
                for (int i = 0, len = _sharedMaterials.Length; i < len; i++)
                {
                    var cur = _sharedMaterials[i];
                    if (cur == find)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void Restore()
        {
            // If the renderer still holds shared materials, this read itself makes fresh copies;
            // they are not in the snapshot, so the loop destroys them as well.
            Material[] materials = _renderer.materials;
            for (int i = 0, lmt = materials.Length; i < lmt; i++)
            {
                Material mat = materials[i];

                if (mat != null)
                {
                    if (!Contains(mat))
                    {
                        // 释放掉拷贝的材质球
                        UnityEngine.Object.DestroyImmediate(mat);
                    }
                }
            }
            // Reassigning the snapshot after the destroy loop puts back the exact original
            // material objects.
            _renderer.sharedMaterials = _sharedMaterials;
        }
    }
}
