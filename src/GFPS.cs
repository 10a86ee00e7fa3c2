/////////////////////////////////////////////////////////////////////////////
//    FPS 수치 확인용.
/////////////////////////////////////////////////////////////////////////////

using UnityEngine;

//////////////////////////////////////////////////////////////////////////////
[AddComponentMenu("Soltevo/Debug/FPS")]
public class GFPS : MonoBehaviour 
{
    public Font             font ;
    public int              fontSize = 20 ;
    public enum E_ALGIN
    {
        Left,
        Center,
        Right,

        Total,
    }
    /// <summary>
    /// Read in OnGUI as 0, 1 or 2 to place the label at the left edge, the centre or the right
    /// edge.
    /// </summary>
    public E_ALGIN          algin ;

    //////////////////////////////////////////////////////////////////////////
    public int          fps             { get { return m_nFPS ; } }

    private float       m_fTime ;
    private int         m_nFPS ;
    /// <summary>
    /// Frames counted in the current one-second window; m_nFPS holds the last finished window's
    /// count and stays 0 until the first second has passed.
    /// </summary>
    private int         m_nOldFPS ;

    //////////////////////////////////////////////////////////////////////////
    private void    Start()
    {
        DontDestroyOnLoad( this ) ;
    }
    //////////////////////////////////////////////////////////////////////////
    private void    Update()
    {
        m_fTime += Time.deltaTime ;
        // Frames are counted while the accumulated time is under one second; the frame that
        // reaches it publishes the count without adding itself, and subtracting 1 rather than
        // zeroing keeps the overshoot for the next window, e.g. 1.01 leaves 0.01.
        if( 1.0f > m_fTime  )
        {
            m_nOldFPS++ ;
        }
        else
        {
            m_nFPS      = m_nOldFPS ;
            m_nOldFPS   = 0 ;
            m_fTime -= 1 ;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    private void OnGUI()
    {     
        GUIStyle me = new GUIStyle( GUI.skin.label ) ;
        me.font     = font ;
        me.fontSize = fontSize ; 
        me.fontStyle = FontStyle.Normal ; // 폰소 설정해 주지 않아도 되지만 혹시 몰라서 잡아 놈.

        string szFps = "FPS:" + m_nFPS.ToString() ;
        Vector2 vTextSize = me.CalcSize( new GUIContent( szFps ) ) ;

        int nAlgin = (int)algin ;
        // With screen width W and text width w, x is 0 for Left, W/2 - w/2 for Center and W - w
        // for Right; e.g. W 1920, w 100 and Right give 1820.
        float   fPosX = nAlgin * ( Screen.width / 2f ) - nAlgin * ( vTextSize.x / 2 )  ;
        
        me.normal.textColor = Color.black ;
        // Drawing the text in black at the eight one-pixel offsets, then in white on top, gives an
        // outline that stays readable on any background.
        for( int y = -1 ; y <= 1 ; ++y )
        {
            for( int x = -1 ; x <= 1 ; ++x )
            {
                if( 0 == x &&  0 == y )
                    continue ;

                GUI.Label( new Rect( fPosX + x, y, vTextSize.x, vTextSize.y ), szFps, me ) ;        
            }
        }

        me.normal.textColor = Color.white ;
        GUI.Label( new Rect( fPosX, 0, vTextSize.x, vTextSize.y ), szFps, me ) ;        

    }
    //////////////////////////////////////////////////////////////////////////
    public static GFPS Create()
    {
        // Returns an existing active instance if one is found rather than adding another.
        GFPS    fps = FindObjectOfType<GFPS>() ;
        if( null != fps )
            return fps ;

        GameObject  gobj = new GameObject( "FPS" ) ;
        fps = gobj.AddComponent<GFPS>() ;
        DontDestroyOnLoad( fps ) ;

        return fps ;
    }
}
