/*
 * Page indicator that tints its sprite red when its page is active and white otherwise, and
 * remembers that state for IsShowPage.
 */
using UnityEngine;

public class LJUIPageItem : MonoBehaviour 
{
    public int page;
    public UISprite spriteImage;

    private bool m_isShowPage;
    void Start() 
    {
	    
    }
	
    void Update()
    {
	    
    }

    public void ChagePageState(bool state)
    {
        if (state)
        {
            spriteImage.color = new Color(1, 0, 0, 1);
        }
        else
        {
            spriteImage.color = new Color(1, 1, 1, 1);
        }

        m_isShowPage = state;
    }

    public bool IsShowPage()
    {
        return m_isShowPage;
    }

}
