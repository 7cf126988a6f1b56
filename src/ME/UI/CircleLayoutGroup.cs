/*
 * Places child rects on a circle of the given radius around the group's origin, angleInterval
 * degrees apart, with the spread centred on angleCenter. Every layout pass runs the same
 * placement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  /// <summary>
  /// Circle layout group.
  /// </summary>
  [AddComponentMenu("Layout/Extensions/Circle Layout Group")]
  public class CircleLayoutGroup : LayoutGroup {
    public float angleCenter = 0;
    public float radius;
    public float angleInterval;

    #region implemented abstract members of LayoutGroup

    public override void CalculateLayoutInputHorizontal() {
      base.CalculateLayoutInputHorizontal();

      SetLayout();
    }

    public override void CalculateLayoutInputVertical() {
      SetLayout();
    }

    public override void SetLayoutHorizontal() {
      SetLayout();
    }

    public override void SetLayoutVertical() {
      SetLayout();
    }
    public void SetLayout() {
      int count = rectChildren.Count;
      // Start angle that makes the fan symmetric. With angleCenter 90, interval 30 and three
      // children, the angles are 120, 90 and 60 degrees, and the first child is furthest
      // counterclockwise.
      float centerIdx = angleCenter + angleInterval * (count - 1) *0.5f;      
      for (int i=0; i < count; i++) {
        var rectTransform = rectChildren [i];
        float a = (centerIdx - i*angleInterval) / 180f * Mathf.PI;
        rectTransform.localPosition = new Vector3 (radius * Mathf.Cos (a), radius * Mathf.Sin (a), 0);
      }
    }
    #endregion
  }
}
