// Stand-in for iTween (global namespace): the path helpers. A path is a Catmull-Rom spline through its points,
// with an extra control point mirrored beyond each end.
using UnityEngine;

public static class iTween
{
    // Length of the curve, summed over 20 straight pieces per point.
    public static float PathLength(Vector3[] path)
    {
        Vector3[] pts = ControlPoints(path);
        int steps = path.Length * 20;
        float length = 0f;
        Vector3 prev = Interp(pts, 0f);
        for (int i = 1; i <= steps; ++i)
        {
            Vector3 p = Interp(pts, i / (float)steps);
            length += Vector3.Distance(prev, p);
            prev = p;
        }
        return length;
    }

    // Point at `percent` (0..1) along the curve, split evenly between its sections.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        return Interp(ControlPoints(path), percent);
    }

    static Vector3[] ControlPoints(Vector3[] path)
    {
        Vector3[] pts = new Vector3[path.Length + 2];
        System.Array.Copy(path, 0, pts, 1, path.Length);
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[pts.Length - 1] = pts[pts.Length - 2] + (pts[pts.Length - 2] - pts[pts.Length - 3]);
        return pts;
    }

    static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        if (cur < 0) cur = 0;
        float u = t * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
