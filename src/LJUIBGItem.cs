/*
 * Awake fills the array with every TweenPosition in the children. PlayReverse runs them forward,
 * and OnClickSelect forwards a click to the center component and runs them in reverse.
 */
using UnityEngine;

public class LJUIBGItem : MonoBehaviour
{
	public UICenterOnClick centerClick;
	public TweenPosition[] arrTweenPosition;

	public void Awake()
	{
		arrTweenPosition = GetComponentsInChildren<TweenPosition>();
	}

	public void PlayReverse()
	{
		if( arrTweenPosition == null ) {
			return ;
		}

		for( int i = 0 , max = arrTweenPosition.Length ; i < max ; ++i ) {
			arrTweenPosition[i].PlayForward();
		}
	}

	public void OnClickSelect()
	{
		centerClick.SendMessage("OnClick");

		if( arrTweenPosition == null ) {
			return ;
		}

		for( int i = 0 , max = arrTweenPosition.Length ; i < max ; ++i ) {
			arrTweenPosition[i].PlayReverse();
		}
	}
}
