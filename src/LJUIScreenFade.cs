/*
 * Fades the screen with one alpha tween: setting fade plays it forward for Out or backward for In
 * and shows the panel, and once an In fade ends the panel hides.
 */
using UnityEngine;

public class LJUIScreenFade : GUIBase 
{
	public enum E_FADE
	{
		In,
		Out,
		Total
	}

	private E_FADE      m_eFade = E_FADE.Total;
	public E_FADE       fade
	{
		set
		{
			if (m_eFade != value)
			{
				m_eFade = value;
				if ( value == E_FADE.In )
					tweenAlpah.PlayReverse();
				else
					tweenAlpah.PlayForward();

				Show( true );
			}
		}
	}

	public TweenAlpha tweenAlpah;

	public void OnTweenAnimationEnd()
	{
		if ( m_eFade == E_FADE.In )
		{
			Show(false);
		}
	}
}
