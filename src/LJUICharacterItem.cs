/*
 * Shows one character in the shop row: it loads the character's texture, shows a check mark for
 * the selected or owned state, and scales itself by its horizontal distance from the shop's x
 * position, captured in Start. LJUICharacter reads that scale to decide which item is centred.
 */
using UnityEngine;

public class LJUICharacterItem : GUIBase 
{
	public GameObject					goCheck;
	public GameObject					goCheckSelect;
	public UITexture					uiTextureLarva;
	public UICenterOnClick				centerClick;

	public bool							isCenter;

	float								m_fCenterX;
	
	LJCSVCharacter.S_Data				m_stData;
	
	public LJCSVCharacter.S_Data		data{ 
		get{ return m_stData; } 
		set{ m_stData = value; } 
	}
	
	float								m_fXPos;
	int									m_nSelect;

	public void Start()
	{
		m_fCenterX = GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().tmCache.position.x;
	}
	
	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		
		if(IsShow) 
		{
			// The transform is reset only when the texture loaded.
			uiTextureLarva.mainTexture = Resources.Load(m_stData.strTexture) as Texture;
			uiTextureLarva.MakePixelPerfect();
			
			if(null != uiTextureLarva.mainTexture)
			{
				uiTextureLarva.cachedTransform.localScale = Vector3.one;
				uiTextureLarva.cachedTransform.localPosition = Vector3.zero;
				uiTextureLarva.cachedTransform.localRotation = Quaternion.identity;
			}

			UpdateCheck();
		}
	}
	
	/// <summary>
	/// The selected character shows only goCheckSelect. Owned characters show goCheck, and for
	/// Facebook characters only while publishAction is set. Unowned characters show neither mark.
	/// </summary>
	public void UpdateCheck()
	{
		//선택적용 확인
		if(m_stData.nID == GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID)
		{
			goCheckSelect.SetActive (true);
			goCheck.SetActive (false);
			return;
		}
		
		if(GSingletonMono<LJUserManager>.Inst.HasCharacter(m_stData.nID))
		{
			goCheckSelect.SetActive(false);
			goCheck.SetActive(true);
		}
		else
		{
			goCheckSelect.SetActive(false);
			goCheck.SetActive(false);
			return;
		}
		
		//확인 체크
		if(m_stData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook)
		{
			if(GSingletonMono<GFaceBookManager>.Inst.publishAction == true)
			{
				goCheck.SetActive (true);
			}
			else
			{
				goCheck.SetActive (false);
			}
		}
	}
	
	public void OnClickCharacter()
	{
		// Acts only on the item that is already centred, since its ID is then the shop's selectID.
		if(m_stData.nID != GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().selectID)
			return;

		if(GSingletonMono<LJUserManager>.Inst.HasCharacter(m_stData.nID) == true || (m_stData.eType == LJCSVCharacter.E_PRICE_TYPE.FaceBook && GSingletonMono<GFaceBookManager>.Inst.connected == true))
		{
			GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().selectID = m_stData.nID;
			
			GSingletonMono<GUIManager>.Inst.Get<LJUICharacter>().OnClickSelect();
		}
	}

	void Update()
	{
		// Skips the work when the item has not moved.
		if(m_fXPos == tmCache.position.x)
			return;

		m_fXPos = tmCache.position.x;
	
		// For example, 0.2 units off centre gives 1.1; anything beyond 0.5 is clamped to 0.8.
		float fScale = 1.3f - Mathf.Abs(m_fCenterX - tmCache.position.x) * 1.0f;
		
		if(fScale < 0.8f)
			fScale = 0.8f;
		
		tmCache.localScale = Vector3.one * fScale;
	}
}
