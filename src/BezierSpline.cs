/*
 * A cubic Bezier spline made of consecutive segments of four points (each segment shares its last
 * point with the next), given in local space. Cover uses it as the path the player slides along.
 */
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    /// <summary>
    /// The player's cover modes; Free marks a spline with open ends.
    /// </summary>
    public static class BezierControlPointMode
    {
        public const PlayerAtts.SplineMode Free = PlayerAtts.SplineMode.Free;
    }

    public Vector3[] points = new Vector3[0];
    public Transform player;

    /// <summary>
    /// Samples taken along the spline when looking for the point nearest the player.
    /// </summary>
    public int closePointSamples = 100;

    int CurveCount
    {
        get
        {
            return (points.Length - 1) / 3;
        }
    }

    /// <summary>
    /// Picks the segment for t in [0, 1] and returns the local t within it.
    /// </summary>
    int Segment(ref float t)
    {
        t = Mathf.Clamp01(t);
        if (t >= 1f)
        {
            t = 1f;
            return (CurveCount - 1) * 3;
        }
        t *= CurveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }

    public Vector3 GetPoint(float t)
    {
        int i = Segment(ref t);
        float u = 1f - t;
        Vector3 p = points[i] * (u * u * u) + points[i + 1] * (3f * u * u * t) + points[i + 2] * (3f * u * t * t) + points[i + 3] * (t * t * t);
        return transform.TransformPoint(p);
    }

    public Vector3 GetDirection(float t)
    {
        int i = Segment(ref t);
        float u = 1f - t;
        Vector3 d = (points[i + 1] - points[i]) * (3f * u * u) + (points[i + 2] - points[i + 1]) * (6f * u * t) + (points[i + 3] - points[i + 2]) * (3f * t * t);
        return transform.TransformDirection(d).normalized;
    }

    /// <summary>
    /// Finds the sampled point nearest the player, returning its progress and position.
    /// </summary>
    public void GetClosePointToPlayer(ref float progress, ref Vector3 point)
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        float best = float.MaxValue;
        for (int i = 0; i <= closePointSamples; i++)
        {
            float t = (float)i / closePointSamples;
            Vector3 p = GetPoint(t);
            float d = (p - player.position).sqrMagnitude;
            if (d < best)
            {
                best = d;
                progress = t;
                point = p;
            }
        }
    }
}
