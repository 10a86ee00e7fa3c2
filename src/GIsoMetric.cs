/*
 * Converts between cells of a diamond isometric grid and pixel positions, for a tile size ptTile.
 * A cell (x, y) maps to pixel x = -w/2*(y-x) and pixel y = -h/2*(y+x). GetPixel2Sel inverts this
 * mapping and floors the result to a cell. The wall and tile index helpers flatten cells into
 * linear indices.
 */
using UnityEngine;

public class GIsoMetric
{

	public GIsoMetric(){}

	public static Vector2 GetPixelSize(Vector2 ptTile , int nTileX, int nTileY, int nMaxWidth)
	{
		Vector2 ptPixelSize = Vector2.zero;
		// The width equals ptTile.x * nTileX. The height allows half a tile for each of nTileY
		// plus nMaxWidth.
		ptPixelSize.x = ptTile.x / 2 * nTileX * 2;
		ptPixelSize.y = ptTile.y / 2 * (nTileY + nMaxWidth);
		return ptPixelSize;
	}

	public static Vector2 GetPixel2Sel(Vector2 ptTile , Vector3 vPos)
	{
		Vector2 ptSelPos = Vector2.zero;
		// Example with a tile of 64 by 32: cell (2,1) sits at pixel (32, -48). The inverse gives
		// fNowX -1 and fNowY 3, so x = (3+1)/2 = 2 and y = (3-1)/2 = 1.
		float fNowX = vPos.x / (-ptTile.x / 2);
		float fNowY = vPos.y / (-ptTile.y / 2);
		ptSelPos.x = (fNowY - fNowX) / 2;
		ptSelPos.y = (fNowY + fNowX) / 2;


        // Floor rounds negative fractions down, so a point just past a negative boundary lands in
        // the lower cell.
        ptSelPos.x = Mathf.Floor(ptSelPos.x);
        ptSelPos.y = Mathf.Floor(ptSelPos.y);
		return ptSelPos;
	}

	public static float GetSel2PixelX(Vector2 ptTile, int nSelX, int nSelY)
	{
		return -ptTile.x / 2 * (nSelY - nSelX);
	}
	public static float GetSel2PixelY(Vector2 ptTile, int nSelX, int nSelY)
	{
		return -ptTile.y / 2 * (nSelY + nSelX);
	}
	
	public static Vector2 GetSel2PixelVec2(Vector2 ptTile, int nSelX, int nSelY)
	{
		Vector2 ptPos = new Vector2(GetSel2PixelX(ptTile,nSelX,nSelY), GetSel2PixelY(ptTile,nSelX,nSelY));
		return ptPos;
	}

	public static Vector3 GetSel2Pixel(Vector2 ptTile, int nSelX, int nSelY)
	{
		return GetSel2Pixel(ptTile, nSelX, nSelY, false);
	}

	public static Vector3 GetSel2Pixel(Vector2 ptTile, Vector2 ptSel)
	{
		// The int cast truncates toward zero, unlike the floor in GetPixel2Sel.
		return GetSel2Pixel(ptTile, (int)ptSel.x, (int)ptSel.y, false);
	}

	public static Vector3 GetSel2Pixel(Vector2 ptTile, int nSelX, int nSelY, bool IsCenter)
	{
		Vector2 ptPos = GetSel2PixelVec2(ptTile,nSelX,nSelY);
		Vector3 vPos = new Vector3(ptPos.x,ptPos.y,0);
		if(IsCenter)
		{
			// IsCenter moves y down by half a tile height from the point GetSel2PixelVec2 returns.
			vPos.y -= ptTile.y/2;
		}
		return vPos;
	}
	public static Vector3 GetSel2Pixel(Vector2 ptTile, Vector2 ptSel, bool IsCenter)
	{
		Vector2 ptPos = GetSel2PixelVec2(ptTile,(int)ptSel.x,(int)ptSel.y);
		Vector3 vPos = new Vector3(ptPos.x,ptPos.y,0);
		if(IsCenter)
		{
			vPos.y -= ptTile.y/2;
		}
		return vPos;
	}

	public static Vector2 GetWallIdx2Sel(int nIndex, int nMaxHeight)
	{
		// Walls go up the y=0... side first: indices below nMaxHeight map to x=0, y counting down;
		// higher ones to y=0, x counting up. With nMaxHeight 3, index 0 is (0,2), index 3 is
		// (1,0).
		int nX = nMaxHeight <= nIndex ? nIndex - nMaxHeight + 1 : 0;
		int nY = nMaxHeight > nIndex ? nMaxHeight - nIndex - 1 : 0;
		return new Vector2(nX, nY);
	}

	public static int GetSel2WallIdx(int nX, int nY, int nMaxHeight)
	{
		// This inverts GetWallIdx2Sel. With nMaxHeight 3, cell (0,2) gives 0, (0,0) gives 2 and
		// (1,0) gives 3.
		return nX == 0 ? nMaxHeight - nY - 1 : nMaxHeight + nX - 1;
	}

	public static int GetSel2TileIdx(int nX, int nY, int nMaxWidth)
	{
		// The index is row-major, with nMaxWidth cells per row.
		return nX + nY * nMaxWidth;
	}
	
}
