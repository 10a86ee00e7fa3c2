/*
 * Shows the lobby character model. Each time the panel is shown, it builds the model for the
 * selected character, treating ID 0 as 2, and keeps the created object so the next change destroys
 * it first.
 */
using UnityEngine;

public class LJUIBG : GUIBase
{
	public Transform tmCharacter;
	
	private int m_nSelectCharID = 0;
	private LJObjCharacterUI m_objCharUI = null;
	
	public override void Show(bool IsShow, GUIBase.E_SHOW_TYPE eType = GUIBase.E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		
		if( IsShow == true ) {
			if( GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID == 0 ) {
				GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID = 2;
			}
			SetCharacter( GSingletonMono<LJUserManager>.Inst.userInfo.nSelCharID );
		} else {
		}
	}
	
	public void SetCharacter( int nSelectCharID )
	{
		// Does nothing if the ID matches, so a character is not rebuilt when the selection is
		// unchanged.
		if( m_nSelectCharID == nSelectCharID ) {
			return ;
		}
		m_nSelectCharID = nSelectCharID;
		LJObjCharacterUI.Destroy( m_objCharUI );
		m_objCharUI = LJObjCharacterUI.Create( m_nSelectCharID , tmCharacter , LJObjCharacterUI.E_STATE.Lobby );
		if( null == m_objCharUI ) {
			return ;
		}
	}
}
