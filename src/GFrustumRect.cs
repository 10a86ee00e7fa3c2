/*
 * Projects the camera's view onto the horizontal plane at height fY and clamps movement targets to
 * that area. GetFrustumRect must run first. It casts rays through four screen points inset by
 * fWidth and fHeight pixels and stores their hits on the plane as the outer corners. It then
 * builds inner corners offset by fInDistance perpendicular to the side edges. GetDestinationPos
 * uses both sets: a move that crosses an outer edge is pulled back onto the inner edges.
 */
using UnityEngine;


public class GFrustumRect
{

    Vector3 m_vTL = Vector3.zero;
    Vector3 m_vTR = Vector3.zero;
    Vector3 m_vBL = Vector3.zero;
    Vector3 m_vBR = Vector3.zero;

    Vector3 m_vTLIn = Vector3.zero;
    Vector3 m_vTRIn = Vector3.zero;
    Vector3 m_vBLIn = Vector3.zero;
    Vector3 m_vBRIn = Vector3.zero;

    Vector3 m_vDirL = Vector3.zero;
    Vector3 m_vDirR = Vector3.zero;
    Vector3 m_vDirB = Vector3.zero;

	public GFrustumRect(){}
    public void GetFrustumRect(Camera cam, float fWidth, float fHeight, float fInDistance ,float fY)
    {
        Vector2 ptCenter = new Vector2(fWidth, fHeight);
        // The top corners use Screen.height minus the inset because screen y grows upward. fWidth
        // and fHeight are insets from the sides, not sizes.
        Ray rcTL = cam.ScreenPointToRay(new Vector3(ptCenter.x, Screen.height - ptCenter.y, cam.nearClipPlane));
        Ray rcTR = cam.ScreenPointToRay(new Vector3(Screen.width - ptCenter.x, Screen.height - ptCenter.y, cam.nearClipPlane));
        Ray rcBL = cam.ScreenPointToRay(new Vector3(ptCenter.x, ptCenter.y, cam.nearClipPlane));
		Ray rcBR = cam.ScreenPointToRay(new Vector3(Screen.width - ptCenter.x, ptCenter.y, cam.nearClipPlane));
        // This is the ray parameter at which y reaches fY: origin.y + t*direction.y = fY gives t =
        // (origin.y - fY) / -direction.y. A ray pointing up or lying flat gives a point behind the
        // camera or at infinity.
        m_vTL = rcTL.GetPoint((rcTL.origin.y - fY) / -rcTL.direction.y);
        m_vTR = rcTR.GetPoint((rcTR.origin.y - fY) / -rcTR.direction.y);
        m_vBL = rcBL.GetPoint((rcBL.origin.y - fY) / -rcBL.direction.y);
        m_vBR = rcBR.GetPoint((rcBR.origin.y - fY) / -rcBR.direction.y);


        // Each of these vectors lies in the XZ plane, perpendicular to an edge, made by swapping x
        // and z and negating one of them.
        m_vDirL = new Vector3((m_vTL - m_vBL).z, 0, -(m_vTL - m_vBL).x).normalized;
        m_vDirR = new Vector3((m_vBR - m_vTR).z, 0, -(m_vBR - m_vTR).x).normalized;
        m_vDirB = new Vector3((m_vBR - m_vBL).z, 0, (m_vBR - m_vBL).x).normalized;

        m_vTLIn = m_vTL + m_vDirL * fInDistance;
        m_vTRIn = m_vTR + m_vDirR * fInDistance;
        m_vBLIn = m_vBL + m_vDirL * fInDistance;
        m_vBRIn = m_vBR + m_vDirR * fInDistance;
        Vector3 vIP = Vector3.zero;

        // Each inner side edge is extended to farClipPlane length. Where it crosses the outer
        // bottom edge, the inner bottom corner is placed fInDistance short of that crossing.
        Vector3 vDirBL = (m_vBLIn - m_vTLIn).normalized;
        if (GMath.GetIntersectPoint(m_vBL, m_vBR, m_vTLIn, m_vTLIn + vDirBL * cam.farClipPlane, out vIP))
        {
            m_vBLIn = m_vTLIn + vDirBL * ((vIP - m_vTLIn).magnitude - fInDistance);
        }
        Vector3 vDirBR = (m_vBRIn - m_vTRIn).normalized;
        if (GMath.GetIntersectPoint(m_vBL, m_vBR, m_vTRIn, m_vTRIn + vDirBR * cam.farClipPlane, out vIP))
        {
            m_vBRIn = m_vTRIn + vDirBR * ((vIP - m_vTRIn).magnitude - fInDistance);
        }

    }

    public Vector3 GetDestinationPos(Vector3 vSrc, Vector3 vDst)
    {
        Vector3 vIP = Vector3.zero;

        // Only the XZ components matter here. The edges are tried in the order left, right,
        // bottom, and the first hit wins. The top edge is never tested. With no hit, vDst is
        // returned as given.
        if (GMath.GetIntersectPoint(m_vTL, m_vBL, vSrc, vDst, out vIP) || GMath.GetIntersectPoint(m_vTR, m_vBR, vSrc, vDst, out vIP) || GMath.GetIntersectPoint(m_vBL, m_vBR, vSrc, vDst, out vIP))
            return _GetDestinationPosIn(vSrc, vIP, 1);
        return vDst;
    }

    public void Render()
    {
    }

    /// <summary>
    /// Finds where vSrc to vDst crosses an inner edge and steps fDistance back toward vSrc. If no
    /// inner edge is crossed, vDst is returned. From GetDestinationPos, that vDst is the outer
    /// crossing point, with y 0 and rounded-up x and z.
    /// </summary>
    Vector3 _GetDestinationPosIn(Vector3 vSrc, Vector3 vDst, float fDistance)
    {
        Vector3 vIP = Vector3.zero;
        Vector3 vDir = (vSrc - vDst).normalized;
        if (GMath.GetIntersectPoint(m_vTLIn, m_vBLIn, vSrc, vDst, out vIP))
        {
            vIP += vDir * fDistance;
        }
        else if (GMath.GetIntersectPoint(m_vTRIn, m_vBRIn, vSrc, vDst, out vIP))
        {
            vIP += vDir * fDistance;
        }
        else if (GMath.GetIntersectPoint(m_vBLIn, m_vBRIn, vSrc, vDst, out vIP))
        {
            vIP += vDir * fDistance;
        }
        else
        {
            vIP = vDst;
        }
        return vIP;

    }

}
