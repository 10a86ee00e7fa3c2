/*
 * Shows one buff icon with a progress bar set to leftTime / duration. When the buff is null or out
 * of time, Update hides the entry. Hiding removes the buff's type from the LJUIBuff map, so the
 * next buff of that type gets a fresh pooled entry.
 */
using UnityEngine;

public class LJUIBuffItem : GUIBase{

    public UIProgressBar progressBartBuff;
    public UISprite uiSpriteIcon;
    public UILabel labelDesc;
    private LJBuff m_buff;
    
    public LJBuff buff
    {
        set
        {
            m_buff = value;
            // The icon and the short text come from the level-0 row of the buff's type, whatever
            // the user's level is.
            uiSpriteIcon.spriteName = GSingleton<LJCSVManager>.Inst.upgrade.GetData(value.type, 0).strSprite;
            labelDesc.text = Localization.Get(GSingleton<LJCSVManager>.Inst.upgrade.GetData(value.type, 0).strSimpleInfo);
        }
    }
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);
        if (IsShow)
        {

        }
        else
        {
            GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().hashBuffItem.Remove(m_buff.type);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (null == m_buff || 0f >= m_buff.leftTime)
        {
            Show(false, E_SHOW_TYPE.Hide);
            GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().uiGrid.Reposition();
        }
        else
        {

            // With 3 of 10 seconds left, the bar shows 0.3.
            this.progressBartBuff.value = m_buff.leftTime / m_buff.duration;
        }
	}

    public override void OnLocalize()
    {
        base.OnLocalize();
        if (null == m_buff)
            return;
        // Reassigning the buff runs the setter again, which reloads the localized description.
        this.buff = m_buff;
    }

}
