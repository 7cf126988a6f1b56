/*
 * Mesh effect that tints UI geometry with a four-corner gradient. Each pass first finds the
 * bounding box of the vertex positions. For each vertex it then blends the two left colours and
 * the two right colours by the vertex's height within the box, and blends those two results by its
 * horizontal position. The VertexHelper overload sets colours on the triangle stream it reads
 * back; the Mesh overload sets a colour list on the mesh.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  [AddComponentMenu("UI/Effects/Gradient")]
  public class Gradient : BaseMeshEffect {
    [SerializeField]
    private Color32 topLeftColor = Color.white;
    [SerializeField]
    private Color32 bottomLeftColor = Color.white;
    [SerializeField]
    private Color32 topRighttColor = Color.white;
    [SerializeField]
    private Color32 bottomRightColor = Color.white;
    
    /// <summary>
    /// The new colour is used the next time ModifyMesh runs.
    /// </summary>
    public void SetTopLeftColor(Color32 color) {
      this.topLeftColor = color;
    }
    public void SetBottomRightColor(Color32 color) {
      this.bottomRightColor = color;
    }
    public void SetTopRightColor(Color32 color) {
      this.topRighttColor = color;
    }
    public void SetBottomLeftColor(Color32 color) {
      this.bottomLeftColor = color;
    }
    public override void ModifyMesh(Mesh mesh)
    {
      if (!IsActive())
        return;

      Vector3[] vertices = mesh.vertices;
      int length = mesh.vertexCount;
      if (length>0) {
        float bottomY = vertices [0].y;
        float topY = vertices [0].y;

        float leftX = vertices[0].x;
        float rightX = vertices[0].x;

        // The else-if is enough: the first vertex seeds both bounds, so bottomY never exceeds topY
        // and no value can be a new maximum and a new minimum at once.
        for (int i = 1; i < length; i++) {
          float y = vertices [i].y;
          if (y > topY) {
            topY = y;
          } else if (y < bottomY) {
            bottomY = y;
          }
          float x = vertices [i].x;
          if (x > rightX) {
            rightX = x;
          } else if (x < leftX) {
            leftX = x;
          }
        }

        List<Color32> colors = new List<Color32>();
        float height = topY - bottomY;
        float width = rightX - leftX;
        for (int i = 0; i < length; i++) {
          // A vertex a quarter of the way up gets the bottom-left colour moved 25% toward
          // top-left. A vertex at the right edge takes the right blend alone. Color32.Lerp clamps
          // its factor to the 0–1 range.
          Color32 left = Color32.Lerp (bottomLeftColor, topLeftColor, (vertices [i].y - bottomY) / height);
          Color32 right = Color32.Lerp (bottomRightColor, topRighttColor, (vertices [i].y - bottomY) / height);
          colors.Add (Color32.Lerp (left, right, (vertices[i].x-leftX)/width ));
        }
        mesh.SetColors (colors);
      }
    }
    public override void ModifyMesh(VertexHelper vh) {
      if (!IsActive())
        return;

      // Reads the vertices as a flat triangle list, three entries per triangle with shared corners
      // repeated, so bounds and colours are computed per list entry.
      List<UIVertex> vertices = new List<UIVertex>();
      vh.GetUIVertexStream(vertices);

      int length = vertices.Count;
      if (length>0) {
        float bottomY = vertices[0].position.y;
        float topY = vertices[0].position.y;

        float leftX = vertices[0].position.x;
        float rightX = vertices[0].position.x;

        for (int i = 1; i < length; i++) {
          float y = vertices[i].position.y;
          if (y > topY) {
            topY = y;
          } else if (y < bottomY) {
            bottomY = y;
          }
          float x = vertices [i].position.x;
          if (x > rightX) {
            rightX = x;
          } else if (x < leftX) {
            leftX = x;
          }
        }

        float height = topY - bottomY;
        float width = rightX - leftX;
        for (int i = 0; i < length; i++) {
          Color32 left = Color32.Lerp (bottomLeftColor, topLeftColor, (vertices [i].position.y - bottomY) / height);
          Color32 right = Color32.Lerp (bottomRightColor, topRighttColor, (vertices [i].position.y - bottomY) / height);
          UIVertex v = vertices [i];
          v.color = Color32.Lerp (left, right, (v.position.x - leftX) / width);
          vertices[i] = v;
        }
      }
      vh.AddUIVertexTriangleStream(vertices);
    }
  }
}
