/*
 * Displays one passive's icon and, for the ObstacleIgnore type only, a live counter. Assigning
 * sData picks the upgrade row and sets the icon and label. Show restores full colour and the
 * label, and Update then follows LJStageManager.obstacleIgnore each frame and greys the item out
 * once it reaches zero.
 */
using UnityEngine;
public class LJUIIngamePassiveItem : GUIBase
{
	public UISprite uiSpritePassive;
	public UILabel uiLabelValue;

	LJCSVUpgrade.S_Data m_sUpgradeData;
	LJCSVCharacter.S_Data m_sData;
	float m_fValue = 0f;

	public LJCSVCharacter.S_Data sData
	{
		get { return m_sData; }
		set 
		{ 
			m_sData = value; 
			// When the selected character has this same passive type, the row comes from
			// GetPassiveData at the character level minus one; otherwise it comes from
			// GetDataCharacter at the passive level.
			if(GSingleton<LJCSVManager>.Inst.character.GetData(GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID).ePassiveType == m_sData.ePassiveType)
				m_sUpgradeData = GSingleton<LJCSVManager>.Inst.upgrade.GetPassiveData(m_sData.ePassiveType, GSingletonMono<LJUserManager>.Inst.GetCharacterLevel(m_sData.nID) - 1);
			else
				m_sUpgradeData = GSingleton<LJCSVManager>.Inst.upgrade.GetDataCharacter(m_sData.ePassiveType, GSingletonMono<LJUserManager>.Inst.GetCharacterPassiveLevel(m_sData.nID));
			uiSpritePassive.spriteName = m_sUpgradeData.strSprite;

			if(m_sData.ePassiveType == LJCSVUpgrade.E_TYPE.ObstacleIgnore)
			{
				m_fValue = m_sUpgradeData.status.maxValue;
				uiLabelValue.text = m_fValue.ToString("N0");
			}
			else
				uiLabelValue.text = string.Empty;
		}
	}

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			if(m_sData.ePassiveType == LJCSVUpgrade.E_TYPE.ObstacleIgnore)
			{
				uiSpritePassive.color = new Color(1,1,1);
				uiLabelValue.gameObject.SetActive(true);
			}
		}
	}

	void Update()
	{
		if(m_sData.ePassiveType != LJCSVUpgrade.E_TYPE.ObstacleIgnore)
			return;

		// The exact comparison skips rewriting the label on frames where the count is unchanged.
		if(m_fValue == GSingletonMono<LJStageManager>.Inst.obstacleIgnore)
			return;

		m_fValue = GSingletonMono<LJStageManager>.Inst.obstacleIgnore;
		uiLabelValue.text = m_fValue.ToString("N0");
		if(m_fValue <= 0)
		{
			uiSpritePassive.color = uiLabelValue.color = new Color(0.5f, 0.5f, 0.5f);
			uiLabelValue.gameObject.SetActive(false);
		}
	}
}
