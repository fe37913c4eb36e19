// Stand-in for DOTween's path plug-in: a path through waypoints (straight or Catmull-Rom), walked at constant speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class PathTweener : Tweener
    {
        internal float lookAhead = -1f; // < 0: no orientation
        Vector3[] points;
        float[] lengths; // length of the path up to each point

        // The path starts at the current position and goes through each waypoint; a Catmull-Rom
        // path is cut into resolution straight pieces between two waypoints.
        internal void Build(Vector3 from, Vector3[] waypoints, PathType type, int resolution)
        {
            List<Vector3> wp = new List<Vector3> { from };
            wp.AddRange(waypoints);
            List<Vector3> pts = new List<Vector3> { from };
            for (int i = 0; i + 1 < wp.Count; i++)
            {
                if (type != PathType.CatmullRom)
                {
                    pts.Add(wp[i + 1]);
                    continue;
                }
                Vector3 p0 = i > 0 ? wp[i - 1] : wp[i] * 2 - wp[i + 1];
                Vector3 p3 = i + 2 < wp.Count ? wp[i + 2] : wp[i + 1] * 2 - wp[i];
                int steps = Math.Max(1, resolution);
                for (int s = 1; s <= steps; s++)
                    pts.Add(CatmullRom(p0, wp[i], wp[i + 1], p3, (float)s / steps));
            }
            points = pts.ToArray();
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        // The point at fraction e (0..1) of the path's length.
        internal Vector3 PointAt(float e)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0f) return points[points.Length - 1];
            float d = Math.Max(0f, Math.Min(1f, e)) * total;
            int i = 1;
            while (i < lengths.Length - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            return seg <= 0f ? points[i] : Vector3.LerpUnclamped(points[i - 1], points[i], (d - lengths[i - 1]) / seg);
        }

        // The direction of travel at e, looking lookAhead of the path ahead (a little at least).
        internal Vector3 Direction(float e)
        {
            float ahead = Math.Max(lookAhead, 0.001f);
            if (e + ahead <= 1f) return PointAt(e + ahead) - PointAt(e);
            return PointAt(1f) - PointAt(1f - ahead);
        }
    }
}
