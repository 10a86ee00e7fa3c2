/*
 * Plays an alpha fade and a scale tween together each time the text is shown, and hides the text
 * again through OnEndAnimation.
 */
using UnityEngine;

//#################################################
// LJUITextFly
//#################################################
public class LJUITextFly						: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public		TweenAlpha		uiTweenAlpha;
	public		TweenScale		uiTweenScale;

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
			// Both tweens are rewound before playing, so on every show they start together from
			// their first frame, even after an interrupted run.
			uiTweenAlpha.ResetToBeginning();
			uiTweenAlpha.PlayForward();
			uiTweenScale.ResetToBeginning();
			uiTweenScale.PlayForward();
		}
	}

	//=============================================
	// public event
	//=============================================
	public void OnEndAnimation()
	{
		// If called from a tween's finish event, each show ends by hiding itself.
		Show(false, E_SHOW_TYPE.Hide);
	}
}
