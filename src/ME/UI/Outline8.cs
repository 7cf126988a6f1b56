/*
 * Draws an outline by laying eight tinted, offset copies of the graphic's vertices beneath it:
 * four diagonal copies, then four along the axes at effectDistance. The two ModifyMesh overloads
 * do the same work, one on a Mesh and one on a VertexHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// 更灵活的描边组件, 可以描绘8个方向, 也用于替代Outline
    /// </summary>
    [AddComponentMenu("UI/Effects/Outline8", 16)]
    public class Outline8 : Outline
    {
        protected Outline8() { }

        public override void ModifyMesh(Mesh mesh)
        {
            // While the component is inactive, the mesh is left untouched.
            if (!IsActive()) return;

            var verts = new List<UIVertex>();
            // The vertex stream holds three vertices per triangle. It is read through a temporary
            // helper that is disposed straight after.
            using (VertexHelper vertexHelper = new VertexHelper(mesh))
                vertexHelper.GetUIVertexStream(verts);

            var neededCpacity = verts.Count * 5;
            // This reserves room up front, but the list finally holds nine times the original
            // count, so it still grows.
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            var start = 0;
            var end = verts.Count;
            // Shadow.ApplyShadowZeroAlloc turns verts[start..end) into a tinted, offset copy and
            // appends the untouched vertices after it. With N vertices, the list holds the shadow
            // in [0, N) and the originals in [N, 2N).
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);

            // start moves to the originals just appended, so each pass shifts the originals once
            // more and appends them again. After eight passes there are 9N vertices, with the
            // originals last and therefore drawn on top.
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, -effectDistance.y);

            start = end;
            end = verts.Count;
            // The four axis-aligned passes fill the gaps left between the diagonal corners.
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y);

            // The mesh is rebuilt from the finished triangle stream.
            using (var vh = new VertexHelper())
            {
                vh.AddUIVertexTriangleStream(verts);
                vh.FillMesh(mesh);
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            // This VertexHelper path repeats the same eight passes as the Mesh path.
            if (!IsActive()) return;

            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            var neededCpacity = verts.Count * 5;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            var start = 0;
            var end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, -effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y);

            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y);

            // The helper is cleared first so the stream replaces the old geometry instead of
            // adding to it.
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
