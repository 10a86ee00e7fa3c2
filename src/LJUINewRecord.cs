/*
 * Fades the panel in each time it is shown. When the fade-in finishes the tween is reversed, and
 * when the fade-out ends at factor 0 the panel hides.
 */
using UnityEngine;

public class LJUINewRecord : GUIBase
{
    public TweenAlpha tweenAlpha;

    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        base.Show(IsShow, eType);

        if (IsShow)
        {
            tweenAlpha.ResetToBeginning();
            tweenAlpha.tweenFactor = 0;
            tweenAlpha.PlayForward();
        }
    }

    public void OnFinshTweenAlpha()
    {
        if (tweenAlpha.tweenFactor == 0)
        {
            Show(false, E_SHOW_TYPE.Hide);
        }
        else
        {
            tweenAlpha.PlayReverse();
        }
    }
}
