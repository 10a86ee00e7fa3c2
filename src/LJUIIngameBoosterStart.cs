using UnityEngine;

/// <summary>
/// Booster offer at the start of a run: Start offers the start dash, Warp offers a warp (also again
/// after each warp). It stays hidden when no booster of that kind is owned.
/// </summary>
public class LJUIIngameBoosterStart : GUIBase
{
    public enum E_STATE
    {
        Start,
        Warp,
    }

    public LJUIIngameBoosterItem uiBoosterItem;

    private E_STATE m_eState;

    public E_STATE eState
    {
        set
        {
            m_eState = value;
            LJCSVItem.E_TYPE eType = (E_STATE.Start == value) ? LJCSVItem.E_TYPE.StartDash : LJCSVItem.E_TYPE.Warp;
            uiBoosterItem.Find(data => data.eType == eType);
        }
    }

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        // The owned boosters are looked up again, since one may have been used since eState
        // (the warp sets it before its pipe is taken): the next owned one is offered.
        if (IsShow)
            eState = m_eState;
        base.Show(IsShow && 0 != uiBoosterItem.data.nID, eType);
    }

    // Button
    public void OnClickUse()
    {
        uiBoosterItem.UseItem();
    }
}
