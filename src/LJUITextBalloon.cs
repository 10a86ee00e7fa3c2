/*
 * Plays an alpha fade each time the balloon is shown, and hides the balloon again through
 * OnEndAnimation.
 */
using UnityEngine;

//#################################################
// LJUITextBalloon
//#################################################
public class LJUITextBalloon						: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public		TweenAlpha		uiTween;

	//=============================================
	// private variables
	//=============================================

	//=============================================
	// properties
	//=============================================


	//=============================================
	// public GUIBase implementation
	//=============================================
	public override void	Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);

		if (IsShow)
		{
			// Rewinding before PlayForward makes every show start the fade from its first frame,
			// even if an earlier run was cut short or had already finished.
			uiTween.ResetToBeginning();
			uiTween.PlayForward();
		}
	}

	//=============================================
	// public event
	//=============================================
	public void OnEndAnimation()
	{
		// If called from the tween's finish event, each show ends by hiding itself.
		Show(false, E_SHOW_TYPE.Hide);
	}
}
