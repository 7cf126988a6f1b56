/*
 * Specializes the looping scroll rect for vertical scrolling. Each item's size is its
 * LayoutElement preferred height plus contentSpacing, and every vector is reduced to, or built
 * from, its y component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LoopVerticalScrollRect : LoopScrollRect {
    /// <summary>
    /// An item with no LayoutElement makes GetComponent return null, so the property read throws.
    /// </summary>
    protected override float GetSize(RectTransform item) {
        // modify here if you want
        return item.GetComponent<LayoutElement>().preferredHeight + contentSpacing;
    }

    protected override float GetDimension(Vector2 vector) {
        return vector.y;
    }

    protected override float GetDimension(Vector3 vector) {
        return vector.y;
    }

    protected override Vector2 GetVector(float value) {
        return new Vector2(0, value);
    }

    protected override void Awake() {
        base.Awake();
        
        // This is set after base.Awake, so it overrides any value the base assigns there.
        directionSign = -1;
        GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
        // A GridLayoutGroup content is accepted only with a fixed column count. Any other
        // constraint is logged as an error, but Awake still completes.
        if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount) {
            Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
        }
    }
}
