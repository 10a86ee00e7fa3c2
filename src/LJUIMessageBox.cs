using UnityEngine;

/// <summary>
/// Dialog with three button layouts; callers set type, label texts and callbacks on the shared
/// instance, then call Show(true).
/// </summary>
public class LJUIMessageBox : GUIBase
{
    /// <summary>
    /// Total is the sentinel the box starts in, so the first real type assigned always runs the
    /// setter's switch.
    /// </summary>
    public enum E_TYPE
    {
        OK,
        YesNo,
        QuitCancel,
        Total
    }

    public UILabel uiLabelSubjects;
    public UILabel uiLabelContents;
    public UILabel uiLabelYesbtn;
    public UILabel uiLabelNobtn;

    
    public GameObject goBtnOK;              //OK
    public GameObject goBtnYesNo;           //Yes or No
    public GameObject goBtnQuitCancel;

    private LJUIMessageBox.E_TYPE m_eType = E_TYPE.Total;   

    private Func m_callbackOK;
    private Func m_callbackNo;

    public delegate void Func();        //리턴형이 void 인 함수 형태

    /// <summary>
    /// Write-only. Assigning the type it already has does nothing, so the button labels are only
    /// refreshed on an actual change.
    /// </summary>
    public LJUIMessageBox.E_TYPE type
    {
        set
        {
            if (m_eType != value)
            {
                m_eType = value;

                switch (m_eType)
                {
                    case E_TYPE.OK:
                        {
                            goBtnOK.SetActive(true);
                            goBtnYesNo.SetActive(false);
                            goBtnQuitCancel.SetActive(false);
                            break;
                        }
                    // Only the YesNo layout relabels its buttons from Localization; the other
                    // layouts keep whatever text they have.
                    case E_TYPE.YesNo:
                        {
                            goBtnOK.SetActive(false);
                            goBtnYesNo.SetActive(true);
                            goBtnQuitCancel.SetActive(false);

                            uiLabelYesbtn.text = Localization.Get("yes");
                            uiLabelNobtn.text = Localization.Get("no");

                            break;
                        }
                    // QuitCancel only swaps which button group is active; its buttons are expected
                    // to call OnClickOK or OnClickCancel like the others.
                    case E_TYPE.QuitCancel:
                        {
                            goBtnOK.SetActive(false);
                            goBtnYesNo.SetActive(false);
                            goBtnQuitCancel.SetActive(true);
                            break;
                        }
                }
            }
        }
    }

    public LJUIMessageBox.Func callbackOK
    {
        get
        {
            return m_callbackOK;
        }
        set
        {
            m_callbackOK = value;
        }
    }

    public LJUIMessageBox.Func callbackNo
    {
        get
        {
            return m_callbackNo;
        }
        set
        {
            m_callbackNo = value;
        }
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (isShow)
        {
            

        }
    }

    /// <summary>
    /// Hiding the box drops the OK and No callbacks, so a callback set before an earlier hide never
    /// fires on a later click.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        m_callbackOK = null;
        m_callbackNo = null;
        
    }

    /// <summary>
    /// The callback is cleared and the box hidden before the callback runs, so the same callback
    /// cannot fire twice for one showing and the callback may show the box again.
    /// </summary>
    public void OnClickOK()
    {
        Func callback = m_callbackOK;
        m_callbackOK = null;

        Show(false, GUIBase.E_SHOW_TYPE.Hide);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Mirrors OnClickOK for the No callback; the box hides even when no callback was set.
    /// </summary>
    public void OnClickCancel()
    {
        if (m_callbackNo != null)
        {
            m_callbackNo();
            
            m_callbackNo = null;
        }

		Show (false, GUIBase.E_SHOW_TYPE.Hide);
    }
}
