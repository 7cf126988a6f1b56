// Stands in for the UIFlippable mesh effect (UI plug-in): mirrors the Graphic on its object
// horizontally and/or vertically about its rect's centre.
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Graphic))]
[DisallowMultipleComponent]
[AddComponentMenu("UI/Effects/Extensions/Flippable")]
public class UIFlippable : BaseMeshEffect
{
    [SerializeField] private bool m_Horizontal = false;
    [SerializeField] private bool m_Vertical = false;

    public bool horizontal
    {
        get { return m_Horizontal; }
        set
        {
            m_Horizontal = value;
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public bool vertical
    {
        get { return m_Vertical; }
        set
        {
            m_Vertical = value;
            if (graphic != null)
                graphic.SetVerticesDirty();
        }
    }

    public override void ModifyMesh(VertexHelper verts)
    {
        RectTransform rt = transform as RectTransform;
        if (rt == null)
            return;
        Vector2 center = rt.rect.center;
        for (int i = 0; i < verts.currentVertCount; ++i)
        {
            UIVertex uiVertex = new UIVertex();
            verts.PopulateUIVertex(ref uiVertex, i);
            Vector3 p = uiVertex.position;
            uiVertex.position = new Vector3(
                m_Horizontal ? (p.x + (center.x - p.x) * 2) : p.x,
                m_Vertical ? (p.y + (center.y - p.y) * 2) : p.y,
                p.z);
            verts.SetUIVertex(uiVertex, i);
        }
    }
}
