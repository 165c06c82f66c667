/*
 * Simplifies a PolygonCollider2D in place in two passes. The first pass drops vertices that do not
 * turn the outline by more than angleThreshold degrees. The second pass, run only when more than
 * one path remains, keeps just the path with the largest bounding box. Reduce runs the passes in
 * that order, so the area comparison sees the simplified paths.
 */
using UnityEngine;
using System.Collections.Generic;

public static class OptimizePolygonCollider2D
{
    static float angleThreshold = 35f;

    static int origVertCount;
    static int cleanVertCount;

    public static void Reduce(PolygonCollider2D target)
    {
        OptimizeColliders(target);
        KeepLargestPath(target);
    }

    static void OptimizeColliders(PolygonCollider2D pc)
    {
        List<Vector2> cleanedPoints = new List<Vector2>();

        origVertCount = 0;
        cleanVertCount = 0;

        for (int pathIndex = 0; pathIndex < pc.pathCount; pathIndex++)
        {
            cleanedPoints.Clear();
            Vector2[] points = pc.GetPath(pathIndex);

            // Paths with fewer than four points are left untouched.
            if (points.Length < 4)
            {
                continue;
            }
            
            origVertCount += points.Length;

            int len;
            int previous;
            int next;

            cleanedPoints.Clear();

            float angle;
            float angleTest;

            len = points.Length;

            angle = 0;
            angleTest = 0;
            // compareVector is the reference direction and points backward along an edge. It
            // starts on the first edge and changes only when a point is kept.
            Vector2 compareVector = (points[0] - points[1]).normalized;
            angle = Vector2.Angle(points[0] - points[1], compareVector);

            for (int i = 0; i < len; i++)
            {
                // These expressions wrap the indices: with len 5, i = 0 gives previous 4, and i =
                // 4 gives next 0.
                previous = ((i - 1) % len + len) % len;
                next = ((i + 1) % len + len) % len;

                angle = Vector2.Angle(points[previous] - points[i], compareVector);
                angleTest = Vector2.Angle(points[i] - points[next], compareVector);

                // A point is kept when either its incoming or its outgoing edge deviates from the
                // reference by more than the threshold. Points on a straight run give 0° for both
                // and are dropped, while a slow bend accumulates deviation until it passes 35°.
                if (angle > angleThreshold || angleTest > angleThreshold)
                {
                    compareVector = (points[i] - points[next]).normalized;
                    cleanedPoints.Add(points[i]);
                }
            }
            
            pc.SetPath(pathIndex, cleanedPoints.ToArray());
            cleanVertCount += cleanedPoints.Count;
        }
    }

    static void KeepLargestPath(PolygonCollider2D pc)
    {
        origVertCount = 0;
        cleanVertCount = 0;

        if (pc.pathCount > 1)
        {
            int biggestPathIndex = -1;
            float biggestPathArea = -1;

            for (int i = 0; i < pc.pathCount; i++)
            {
                origVertCount += pc.GetPath(i).Length;

                float minX = Mathf.Infinity;
                float maxX = Mathf.NegativeInfinity;
                float minY = Mathf.Infinity;
                float maxY = Mathf.NegativeInfinity;

                for (int j = 0; j < pc.GetPath(i).Length; j++)
                {
                    minX = Mathf.Min(minX, pc.GetPath(i)[j].x);
                    maxX = Mathf.Max(maxX, pc.GetPath(i)[j].x);

                    minY = Mathf.Min(minY, pc.GetPath(i)[j].y);
                    maxY = Mathf.Max(maxY, pc.GetPath(i)[j].y);
                }

                // This compares axis-aligned bounding-box area, not polygon area. A 2×3 path (6)
                // beats a 4×1 path (4), and on a tie the earlier index wins.
                float area = (maxX - minX) * (maxY - minY);
                if (area > biggestPathArea)
                {
                    biggestPathArea = area;
                    biggestPathIndex = i;
                }
            }

            // The chosen path is copied into slot 0, and the rest are cut off by shrinking
            // pathCount.
            pc.SetPath(0, pc.GetPath(biggestPathIndex));
            pc.pathCount = 1;

            cleanVertCount += pc.GetTotalPointCount();
        }
    }
}
