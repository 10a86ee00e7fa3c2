/*
 * Stateless helpers: four-way isometric directions, rotation of grid layout strings, pixel and
 * texture-coordinate conversion, rectangle overlap, XZ segment intersection, yaw rotation, a jump
 * step, and mapping between world and UI cameras. GFrustumRect relies on GetIntersectPoint for its
 * clipping.
 */
using UnityEngine;



public class GMath
{
	/// <summary>
	/// Right, Up, Left and Down are aliases of the first four values, so Total is 4.
	/// </summary>
	public enum E_DIR
	{	
		RightDown
		, RightUp
		, LeftUp
		, LeftDown
		, Right = RightDown
		, Up = RightUp
		, Left = LeftUp
		, Down = LeftDown
		, Total
	};

	/// <summary>
	/// Grid steps: 0 gives (1,0), 1 gives (0,-1), 2 gives (-1,0) and 3 gives (0,1). Any other value
	/// gives (0,0).
	/// </summary>
	public static Vector2 GetSelDirection(int nDir)
	{
		Vector2 ptDir = Vector2.zero;
		switch((E_DIR)nDir)
		{
		case E_DIR.RightDown:
			ptDir.x = 1;
			ptDir.y = 0;
		  	break;
		case E_DIR.RightUp:
			ptDir.x = 0;
			ptDir.y = -1;
		  	break;
		case E_DIR.LeftUp:
			ptDir.x = -1;
			ptDir.y = 0;
		  	break;
		case E_DIR.LeftDown:
			ptDir.x = 0;
			ptDir.y = 1;
		  	break;
		}
		return ptDir;
	}

	public static int GetDirection(Vector3 vSrc, Vector3 vDst)
	{
		return GetDirection(vSrc.x - vDst.x, vSrc.y - vDst.y);
	}

	public static int GetInvDirection(int nDir)
	{
		// Maps each direction to its opposite: 0 and 2 swap, and 1 and 3 swap.
		return 2 + (nDir%2) - ((nDir/2)*2);
	}

	public static int GetDirection(float fX, float fY)	//-1시작 -> 0 : 우하 1 : 우상 2 : 좌상 3 : 좌하
	{
		if(Mathf.Epsilon > Mathf.Abs(fX) && Mathf.Epsilon > Mathf.Abs(fY))
			return -1;
		// fX and fY are source minus destination, so the result points toward the destination.
		// Examples: (-1,0) gives Atan2 180, fGap 360 and (4-4)%4 = 0. (0,-1) gives fGap 270, which
		// is 1. (1,0) gives fGap 180, which is 2. (0,1) gives fGap 90, which is 3.
		float fGap = Mathf.Atan2(-fY, fX) * Mathf.Rad2Deg + 180;
		fGap = Mathf.Epsilon > fGap ? 360 + fGap : fGap;
		return (4 - (int)(fGap/90))%4;
	}

	/// <summary>
	/// Rotates a nSizeX by nSizeY layout string by 90*nDir degrees; cells not written stay '0'. For
	/// nDir 1 or 3 the target index uses nSizeY as row width, since the rotated layout is nSizeY wide.
	/// </summary>
	public static string GetRotate(int nDir, string strBlock, int nSizeX, int nSizeY)
	{
		char [] chPos = new char[strBlock.Length];
		int nRX = 0;
		int nRY = 0;

		for(int i = 0 ; i < chPos.Length ; ++i)
		{
			chPos[i] = '0';
		}
		for(int y = 0 ; y < nSizeY ; ++y)
		{
			for(int x = 0 ; x < nSizeX ; ++x)
			{
				_GeSelRotate(ref nRX , ref nRY, x, y, nDir, nSizeX, nSizeY);
				chPos[nRX + nRY*((nDir == 1 || nDir == 3) ? nSizeY : nSizeX)] = strBlock[x + y * nSizeX];
			}
		}
        return new string(chPos);
	}





    /// <summary>
    /// Rotates an nCrashX by nCrashY block stored inside a grid whose rows are nSize wide. Both
    /// reading and writing use stride nSize. A 1x1 block is returned unchanged. When nTotalDir is 2
    /// and the block is wider than tall, or larger than one cell both ways, any nonzero nDir
    /// becomes 3.
    /// </summary>
    public static string GetRotate(ref int nX, ref int nY, ref int nPosInfo, int nOldPos, int nDir, int nTotalDir, string szCrashPos, int nSize, int nCrashX, int nCrashY)
    {
        if (nCrashX == 1 && nCrashY == 1)
            return szCrashPos;
        char[] chPos = new char[szCrashPos.Length];
        int nRX = 0;
        int nRY = 0;
        for (int i = 0; i < chPos.Length; ++i)
        {
            chPos[i] = '0';
        }
        if (nTotalDir == 2)
        {
            if (nCrashX > nCrashY || (nCrashX>1 && nCrashY>1))
            {
                nDir = nDir == 0 ? 0 : 3;
            }
        }
        for (int y = 0; y < nCrashY; ++y)
        {
            for (int x = 0; x < nCrashX; ++x)
            {
                _GeSelRotate(ref nRX, ref nRY, x, y, nDir, nCrashX, nCrashY);
                chPos[nRX + nRY * nSize] = szCrashPos[x + y * nSize];
            }
        }
		return new string(chPos);
    }









	
	/// <summary>
	/// Maps source cell (x, y) of an nCrashX by nCrashY block to its place after nDir quarter
	/// turns. For a 3x2 block, cell (0,0) goes to (0,2) for nDir 1, to (2,1) for nDir 2 and to
	/// (1,0) for nDir 3. Other values of nDir leave nRX and nRY as they were.
	/// </summary>
	private static void _GeSelRotate(ref int nRX, ref int nRY, int x, int y, int nDir, int nCrashX, int nCrashY)
	{
		switch(nDir)
		{
		case 0:
			nRX = x;
			nRY = y;
			break;
		case 1:
			nRX = y;
			nRY = nCrashX - 1 - x;
			break;
		case 2:
			nRX = nCrashX - 1 - x;
			nRY = nCrashY - 1 - y;
			break;
		case 3:
			nRX = nCrashY - 1 - y;
			nRY = x;
			break;
		}
	}



    /// <summary>
    /// Unlike the Rect overload there is no guard, so a width or height of 0 divides by zero.
    /// </summary>
    public static Vector2 ConvertToTexCoords(Vector2 pt, int width, int height)
    {
        Vector2 ptFinal = Vector2.zero;
        ptFinal.x = pt.x / width;
        ptFinal.y = pt.y / height;
        return ptFinal;
    }

    public static Vector2 ConvertToPixels(Vector2 pt, int width, int height)
    {
        Vector2 ptFinal = Vector2.zero;
		// Floor drops the fraction, so 0.999 times 100 gives 99.
		ptFinal.x = Mathf.Floor(pt.x * width);
		ptFinal.y = Mathf.Floor(pt.y * height);
        return ptFinal;

    }

    public static Rect ConvertToPixels(Rect rc, int width, int height)
    {
        Rect final = rc;
        // Comparing ints with Epsilon accepts any value of 1 or more. Otherwise the rect is
        // returned unchanged.
        if (Mathf.Epsilon < width && Mathf.Epsilon < height)
        {
            final.x = Mathf.Floor(rc.x * width);
            final.y = Mathf.Floor(rc.y * height);
            final.width = Mathf.Floor(rc.width * width);
            final.height = Mathf.Floor(rc.height * height);
        }
        return final;
    }

    public static Rect ConvertToTexCoords(Rect rc, int width, int height)
    {
        Rect final = rc;
        if (Mathf.Epsilon < width && Mathf.Epsilon < height)
        {
            final.x = rc.x / width;
            final.y = rc.y / height;
            final.width = rc.width / width;
            final.height = rc.height / height;
        }
        return final;
    }

	/// <summary>
	/// Insets a normalized UV rect by half a texel on each side. x and y move in by 0.5 pixel and
	/// the size shrinks by 1 pixel, then the rect is normalized again. On a 100-wide texture, x 0.1
	/// and width 0.2 become 10.5 and 19 pixels, which is 0.105 and 0.19.
	/// </summary>
	public static Rect GetUV(Rect rcUV, int width, int height)
	{
		Rect rcReal = rcUV;
		
		if (0 < width && 0 < height)
		{
			//실제값 UV -> pixel UV
			rcReal.x = rcUV.x * width + 0.5f;
			rcReal.y = rcUV.y * height + 0.5f;
			rcReal.width = rcUV.width * width - 1;
			rcReal.height = rcUV.height * height - 1;
			
			//normalize
			rcReal = ConvertToTexCoords(rcReal, width, height);
		}
		return rcReal;
	}
	
    public static bool IsCollision(Rect rcDest, Rect rcSrc)
    {

        Vector2 ptPositionCenter = Vector2.zero;
        Vector2 ptSizeCenter = Vector2.zero;
        Vector2 ptPositionTarget = Vector2.zero;
        Vector2 ptSizeTarget = Vector2.zero;

        ptSizeCenter.x = Mathf.Abs(rcSrc.xMax - rcSrc.xMin) * 0.5f;
        ptSizeCenter.y = Mathf.Abs(rcSrc.yMax - rcSrc.yMin) * 0.5f;

        ptSizeTarget.x = Mathf.Abs(rcDest.xMax - rcDest.xMin) * 0.5f;
        ptSizeTarget.y = Mathf.Abs(rcDest.yMax - rcDest.yMin) * 0.5f;

        ptPositionCenter.x = rcSrc.xMin + ptSizeCenter.x;
        ptPositionCenter.y = rcSrc.yMin + ptSizeCenter.y;
        ptPositionTarget.x = rcDest.xMin + ptSizeTarget.x;
        ptPositionTarget.y = rcDest.yMin + ptSizeTarget.y;

        // Compares the distance between centres with the summed half-extents on each axis. The
        // strict less-than means rects that only share an edge do not collide. Abs lets negative
        // sizes work.
        if (Mathf.Abs(ptPositionCenter.x - ptPositionTarget.x) < ptSizeCenter.x + ptSizeTarget.x &&
            Mathf.Abs(ptPositionCenter.y - ptPositionTarget.y) < ptSizeCenter.y + ptSizeTarget.y)
        {
            return true;
        }
        return false;
    }

    public static bool IsCollision(Rect rcDest, Vector3 vMouse)
    {
        // The test is half-open: xMin and yMin are inside, while xMax and yMax are outside. The z
        // of vMouse is ignored.
        if (rcDest.xMin <= vMouse.x && rcDest.xMax > vMouse.x &&
            rcDest.yMin <= vMouse.y && rcDest.yMax > vMouse.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rotates ptRect about ptPos by fRotate radians, counter-clockwise for a positive angle when y
    /// points up.
    /// </summary>
    public static Vector2 GetRectToPos(Vector2 ptRect, Vector2 ptPos, float fRotate)
    {
        float fDX = ptRect.x - ptPos.x;
        float fDY = ptRect.y - ptPos.y;
        float fCos = Mathf.Cos(fRotate);
        float fSin = Mathf.Sin(fRotate);
        Vector2 ptRet = Vector2.zero;
        ptRet.x = ptPos.x + fDX * fCos - fDY * fSin;
        ptRet.y = ptPos.y + fDX * fSin + fDY * fCos;
        return ptRet;
    }

	/// <summary>
	/// Corners come in the order top-left, top-right, bottom-right, bottom-left when y points up,
	/// each rotated about ptPos.
	/// </summary>
	public static Vector2 [] GetRect2Vertex(Vector2 ptPos, Vector2 ptSize, float fRotate)
	{
		Vector2 [] tVertex = new Vector2[4];
		tVertex[0] = GetRectToPos(new Vector2(ptPos.x - ptSize.x/2, ptPos.y + ptSize.y/2),ptPos,fRotate);
		tVertex[1] = GetRectToPos(new Vector2(ptPos.x + ptSize.x/2, ptPos.y + ptSize.y/2),ptPos,fRotate);
		tVertex[2] = GetRectToPos(new Vector2(ptPos.x + ptSize.x/2, ptPos.y - ptSize.y/2),ptPos,fRotate);
		tVertex[3] = GetRectToPos(new Vector2(ptPos.x - ptSize.x/2, ptPos.y - ptSize.y/2),ptPos,fRotate);
		return tVertex;
	}

    /// <summary>
    /// The angle is measured in the XZ plane from +x toward +z, and y stays 0. Example: fFowardRad
    /// 0, fDeg 90 and distance 2 give (0,0,2).
    /// </summary>
    public static Vector3 GetAnglePos(float fFowardRad, float fDeg, float fDistance)
    {
        Vector3 vAnglePos = Vector3.zero;
        vAnglePos.x = Mathf.Cos(fFowardRad + fDeg * Mathf.Deg2Rad) * fDistance;
        vAnglePos.z = Mathf.Sin(fFowardRad + fDeg * Mathf.Deg2Rad) * fDistance;
        return vAnglePos;
    }

	public static Vector3 GetAnglePos(Vector3 vFoward, float fDeg, float fDistance)
	{
		Vector3 vAnglePos = Vector3.zero;
		// The forward angle comes from the x and z of vFoward, so its y and length do not matter.
		float fFowardRad = Mathf.Atan2(vFoward.z,vFoward.x);
		vAnglePos.x = Mathf.Cos(fFowardRad + fDeg * Mathf.Deg2Rad) * fDistance;
		vAnglePos.z = Mathf.Sin(fFowardRad + fDeg * Mathf.Deg2Rad) * fDistance;
		return vAnglePos;
	}

	public static Vector3 GetDirXZ(Vector3 vTarget , Vector3 vPos)
	{
		// Both points are flattened to y 0 before subtracting. The result lies in XZ and is not
		// normalized.
		vTarget.y = 0;
		vPos.y = 0;
		return vTarget-vPos;
	}

	public static bool GetIntersectPoint(Vector3 AP1, Vector3 AP2, Vector3 BP)
	{
		// The cross product is zero only when BP lies exactly on the infinite line through AP1 and
		// AP2 in XZ. There is no tolerance.
		float fFFF = Mathf.Abs((AP2.z - AP1.z)*(BP.x - AP1.x) - (BP.z - AP1.z)*(AP2.x - AP1.x));
		if(0 < fFFF)
			return false;
		return true;
	}

	public static bool GetIntersectPoint(Vector3 AP1, Vector3 AP2, Vector3 BP1, Vector3 BP2, out Vector3 IP)
	{
		// A BP1 lying on line A is returned as the hit with its own y. Every other path sets IP.y
		// to 0.
		if(GetIntersectPoint(AP1, AP2, BP1))
		{
			IP = BP1;
			return true;
		}


		float fDenominator = (BP2.z - BP1.z)*(AP2.x - AP1.x) - (BP2.x - BP1.x)*(AP2.z - AP1.z);
		IP = Vector3.zero;
		
		// Parallel or nearly parallel segments report no intersection.
		if(Mathf.Abs(fDenominator) <= 0.0001f)
		{
		    return false;
		}

		float Ua = ((BP2.x - BP1.x)*(AP1.z - BP1.z) - (BP2.z - BP1.z)*(AP1.x - BP1.x))/fDenominator;
		float Ub = ((AP2.x - AP1.x)*(AP1.z - BP1.z) - (AP2.z - AP1.z)*(AP1.x - BP1.x))/fDenominator;

		// Both parameters must lie in (0.0001, 1], so a crossing at the very start of either
		// segment is rejected.
		if(0.0001f >= Ua || 1 < Ua || 0.0001f >= Ub || 1 < Ub)
		    return false;

		// Ceil rounds the hit up to whole units in x and z.
		IP.x = Mathf.Ceil(AP1.x + Ua*(AP2.x - AP1.x));
		IP.y = 0;
		IP.z = Mathf.Ceil(AP1.z + Ua*(AP2.z - AP1.z));
		return true;
	}

	/// <summary>
	/// Rotates vPos about the y axis by -vRotation.y degrees and adds vParentPos. The x and z of
	/// vRotation are ignored. Example: y 90 gives cos 0 and sin -1, so (0,0,1) becomes (1,0,0).
	/// </summary>
	public static Vector3 GetRotationPos(Vector3 vPos , Vector3 vParentPos , Vector3 vRotation)
	{
		float fRadY = -vRotation.y*Mathf.Deg2Rad;
		
		float fCos = Mathf.Cos(fRadY);
		float fSin = Mathf.Sin(fRadY);
		
		Vector3 vRetPos = Vector3.zero;
		vRetPos.x = vParentPos.x + vPos.x * fCos - vPos.z * fSin;
		vRetPos.y = vParentPos.y + vPos.y;
		vRetPos.z = vParentPos.z + vPos.x * fSin + vPos.z * fCos;
		return vRetPos;
	}

	public static Vector3 GetRotationForward(Vector3 vRotation)
	{
		Vector3 vForward = new Vector3(0,0,1);
		return GetRotationPos(vForward,Vector3.zero,vRotation);
	}

	public static Vector3 GetRotationRight(Vector3 vRotation)
	{
		Vector3 vRight = new Vector3(0,0,1);
		// The forward vector turned a further 90 degrees: with vRotation.y 0 this gives (1,0,0).
		vRotation.y += 90;
		return GetRotationPos(vRight,Vector3.zero,vRotation);
	}



	public static Vector3 GetJumpPos(Vector3 vPos, Vector3 vDir, float fDeltaTime, float fGravity, ref float fPower, float fMaxHeight)
	{
		if(!Mathf.Approximately(fDeltaTime, 0))
		{
			// Distance per step is the drop in the triangular number v(v+1)/2 of the power, scaled
			// so that power falling from fMaxHeight to 0 travels exactly fMaxHeight in total.
			// Example: with fMaxHeight 10, fPower 10 and a step of 1, the move is (55-45)/55*10 ≈
			// 1.82 and the power becomes 9. Once the power goes negative, the steps reverse along
			// vDir. A zero fDeltaTime changes nothing.
			float fI = fMaxHeight * (fMaxHeight + 1) / 2;
			float fG = fGravity * fDeltaTime;
			float fV = fPower;
			float fV1 = (fV)*(fV+1)/2;
			float fV2 = (fV-fG)*(fV-fG+1)/2;
			float fT1 = (fV1 - fV2) / fI;
			float fT2 = fT1 * fMaxHeight;
			vPos += vDir * fT2;
			fPower = fPower - fG;
		}
		return vPos;
	}

    public static Vector3 GetWorldPos2UIPos(Vector3 vWorldPos, Vector3 vUIPos, Camera camWorld, Camera camUI)
    {
        // The position passes through the world camera's viewport into the UI camera's world
        // space, with z flattened to 0.
        Vector3 vViewPort = camWorld.WorldToViewportPoint(vWorldPos);
		Vector3 vUI = camUI.ViewportToWorldPoint(vViewPort);
		vUI.z = 0;
        return vUI;
    }

    public static Vector3 GetUIPos2WorldPos(Vector3 vWorldPos, Vector3 vUIPos, Camera camWorld, Camera camUI, float fZ)
    {
		Vector3 vViewPort = camUI.WorldToViewportPoint(vUIPos);
		// A viewport z is a distance from the camera, so this takes the point 1 unit along the ray
		// through the UI position.
		vViewPort.z = 1.0f;

		Vector3 vVPWorldPos = camWorld.ViewportToWorldPoint(vViewPort);

		Vector3 vNormal = (vVPWorldPos - camWorld.transform.position).normalized;

		// Slides along the camera ray until z equals fZ. The ray needs a nonzero z component.
		vVPWorldPos += vNormal.normalized * ((fZ - vVPWorldPos.z) / vNormal.z);
        return vVPWorldPos;
    }
}
