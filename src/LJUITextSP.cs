/*
 * Shows an SP text that fades and moves, and turns on its world-to-screen follower; OnEndAnimation
 * hides the text again.
 */
using UnityEngine;

//#################################################
// LJUITextSP
//#################################################
public class LJUITextSP						: GUIBase
{
	//=============================================
	// public Constant variables
	//=============================================

	//=============================================
	// public variables
	//=============================================
	public		GUIWorldToScreen	uiWorldToScreen;
	public		TweenAlpha			uiTween;
	public		TweenPosition		uiTweenPos;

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
			// Both tweens are rewound before playing, so every show starts the fade and the move
			// from their first frame.
			uiTween.ResetToBeginning();
			uiTween.PlayForward();

			uiTweenPos.ResetToBeginning();
			uiTweenPos.PlayForward();

			// The follower is enabled on each show, and nothing in this class disables it again.
			uiWorldToScreen.enabled = true;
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
