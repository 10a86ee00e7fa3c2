/*
 * Loading indicator that, while shown, rewrites its label every half second with the localized
 * "loading" text followed by 1, 2, 3 or 0 dots. Its first text appears only at the first tick.
 * Closing it stops the timer.
 */
using UnityEngine;

public class LJUILoadingCircle : GUIBase
{
    public UILabel uiLabelLoading;

    private	int m_nCount;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            m_nCount = 0;
            InvokeRepeating("OnNowLoading", 0.5f, 0.5f);
        }
        else
        {
            CancelInvoke();
        }

    }

    private void OnNowLoading()
    {
        string strTemp = Localization.Get("loading");
        ++m_nCount;
        for (int nI = 0, nCnt = m_nCount % 4; nI < nCnt; ++nI)
            strTemp += ".";

        uiLabelLoading.text = strTemp;
    }

    public void OnClickClose()
    {
        Show(false, E_SHOW_TYPE.Hide);
    }
}
