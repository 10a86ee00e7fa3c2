/*
 * Samples a quadratic Bezier curve that runs from src to dst, bent by the control point seq or
 * vSeg. Make clears the shared path list and fills it by stepping t from 0 in increments of
 * fSamplingTime. It then appends the exact end point. GetPos evaluates a single point of the curve
 * in 2D or 3D.
 */
using System.Collections.Generic;
using UnityEngine;

public class GBezier
{
    List<Vector2> m_listPath = new List<Vector2>();
    public List<Vector2> path { get { return m_listPath; } }
    /// <summary>
    /// fSamplingTime must be positive, or the loop never ends. With 0.25, t takes the values 0,
    /// 0.25, 0.5 and 0.75, and 1.0 is appended, giving five points. Rounding can leave one step
    /// just below 1, which adds a point next to dst before the exact one.
    /// </summary>
    public void Make(Vector2 src, Vector2 dst, Vector2 seq, float fSamplingTime)
    {
        m_listPath.Clear();
        float i = 0;
        while (i < 1.0f)
        {
            m_listPath.Add(GetPos(src, dst, seq, i));
            i += fSamplingTime;
        }

		m_listPath.Add(GetPos(src, dst, seq, 1.0f));

    }

    public static Vector2 GetPos(Vector2 ptSrc, Vector2 ptDst, Vector2 ptSeg, float fTime)
    {
        // These are the Bernstein weights: (1-t)^2 for the source, 2t(1-t) for the control point
        // and t^2 for the destination. They sum to 1, so t 0 returns the source and t 1 returns
        // the destination. At t 0.5 the weights are 0.25, 0.5 and 0.25.
        float t2 = fTime * fTime;
        float at = 2.0f * fTime * (1 - fTime);
        float s2 = (1 - fTime) * (1 - fTime);
        Vector2 ptPos = Vector2.zero;
        ptPos.x = ptSrc.x * s2 + ptSeg.x * at + ptDst.x * t2;
        ptPos.y = ptSrc.y * s2 + ptSeg.y * at + ptDst.y * t2;
        return ptPos;
    }

    public static Vector3 GetPos(Vector3 vSrc, Vector3 vDst, Vector3 vSeg, float fTime)
    {
        float t2 = fTime * fTime;
        float at = 2.0f * fTime * (1 - fTime);
        float s2 = (1 - fTime) * (1 - fTime);
        Vector3 vPos = Vector3.zero;
        vPos.x = vSrc.x * s2 + vSeg.x * at + vDst.x * t2;
        vPos.y = vSrc.y * s2 + vSeg.y * at + vDst.y * t2;
        vPos.z = vSrc.z * s2 + vSeg.z * at + vDst.z * t2;
        return vPos;
    }
}
