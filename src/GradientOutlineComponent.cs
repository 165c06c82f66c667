/*
 * Draws a four-way outline whose copies are coloured by a vertical or horizontal gradient instead
 * of one flat colour. ModifyMesh reads the vertex stream and calls ApplyShadowZeroAlloc four
 * times, once for each diagonal offset. Each call works on the block of vertices appended by the
 * call before it. The vertices are then written back into the mesh, with the four shadow blocks
 * before the untouched original block, so the original is drawn on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class GradientOutlineComponent : Outline {
    /// <summary>
    /// 方向.
    /// </summary>
    public enum DIRECTION { Vertical, Horizontal }

    public DIRECTION direction;

    /// <summary>
    /// 上辺の色.
    /// </summary>
    public Color colorTop = Color.white;

    /// <summary>
    /// 下辺の色.
    /// </summary>
    public Color colorBottom = Color.black;

    /// <summary>
    /// 左辺の色.
    /// </summary>
    public Color colorLeft = Color.red;

    /// <summary>
    /// 右辺の色.
    /// </summary>
    public Color colorRight = Color.blue;

    public override void ModifyMesh(VertexHelper vh) {
        if (!IsActive()) {
            return;
        }

        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        // The finished list holds the original vertices plus four shifted copies, so 5 × N is
        // reserved up front. With N = 6 that is 30.
        int neededCpacity = verts.Count * 5;
        if (verts.Capacity < neededCpacity) {
            verts.Capacity = neededCpacity;
        }

        var start = 0;
        var end = verts.Count;
        ApplyShadowZeroAlloc(verts, start, verts.Count, effectDistance.x, effectDistance.y);

        // Each pass starts where the last one ended and covers the block it appended. With N = 6
        // the ranges are 0–6, 6–12, 12–18 and 18–24, and the untouched original ends up at 24–30.
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, start, verts.Count, effectDistance.x, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, start, verts.Count, -effectDistance.x, effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, start, verts.Count, -effectDistance.x, -effectDistance.y);

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }

    protected void ApplyShadowZeroAlloc(List<UIVertex> verts, int start, int end, float x, float y) {
        UIVertex vt;

        // 画像の上辺, 下辺, 左辺, 右辺の座標を算出
        float maxWidth = 0f;
        float maxHeight = 0f;
        float minWidth = 0f;
        float minHeight = 0f;
        // The bounds cover the whole list, including earlier shadow copies, and start at 0, so
        // they always include the origin.
        for (var i = 0; i < verts.Count; i++) {
            var vert = verts[i];
            maxWidth = Mathf.Max(maxWidth, vert.position.x);
            maxHeight = Mathf.Max(maxHeight, vert.position.y);
            minWidth = Mathf.Min(minWidth, vert.position.x);
            minHeight = Mathf.Min(minHeight, vert.position.y);
        }
        float width = maxWidth - minWidth;
        float height = maxHeight - minHeight;

        int neededCapacity = verts.Count + end - start;
        if (verts.Capacity < neededCapacity) {
            verts.Capacity = neededCapacity;
        }

        for (int i = start; i < end; i++) {
            vt = verts[i];
            // The unshifted vertex is appended and slot i is overwritten with the shifted,
            // recoloured one, so the shadow comes before the original in draw order.
            verts.Add(vt);

            // Update position with shadow effect distance.
            Vector3 v = vt.position;
            v.x += x;
            v.y += y;
            vt.position = v;

            // 画像の必ず上辺, 下辺, 左辺, 右辺に辿り着くように、各辺からの距離によって、色を変更する
            Color colorVertical = Color.Lerp(colorBottom, colorTop, (v.y - minHeight) / height);
            Color colorHorizontal = Color.Lerp(colorLeft, colorRight, (v.x - minWidth) / width);

            // The gradient for the other axis is computed but not used.
            switch (direction) {
                case GradientOutlineComponent.DIRECTION.Vertical:
                    vt.color = colorVertical;
                    break;

                case GradientOutlineComponent.DIRECTION.Horizontal:
                    vt.color = colorHorizontal;
                    break;
            }

            verts[i] = vt;
        }
    }
}
