/*
 * Loading screen that shows a tip's texture and localized text while visible. It also animates a
 * "loading" label with a cycling number of dots every half second until hidden.
 */
using UnityEngine;

public class LJUILoading : GUIBase
{
    public UITexture uiTexture;
    public UILabel uiLabelText;
    public UILabel uiLabelLoading;

    private	int m_nCount;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            LJCSVTip.S_Data sData = GSingleton<LJCSVManager>.Inst.tip.GetData();
            uiTexture.mainTexture = Resources.Load(sData.strTexture) as Texture;
            uiLabelText.text = Localization.Get(sData.strText);
            m_nCount = 0;
            InvokeRepeating("OnNowLoading", 0.5f, 0.5f);
            // Called once directly so the label is filled at once rather than after the first 0.5
            // s tick.
            OnNowLoading();
        }
        else
        {
            uiTexture.mainTexture = null;
            CancelInvoke();
        }

    }

    private void OnNowLoading()
    {
        string strTemp = Localization.Get("loading");
        ++m_nCount;
        // The count modulo 4 cycles the dots through 1, 2, 3, 0: the fourth tick shows none and
        // the fifth shows one.
        for (int nI = 0, nCnt = m_nCount % 4; nI < nCnt; ++nI)
            strTemp += ".";

        uiLabelLoading.text = strTemp;
    }
}
