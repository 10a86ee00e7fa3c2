/*
 * Runs the opening fade: Awake clears the first tween's delay and toggles two objects, Escape
 * quits, and a forward-played second tween ending hides the screen and loads SceneLogin
 * asynchronously.
 */
using UnityEngine;
public class LJUIIntro : GUIBase
{
	public TweenAlpha m_tweenAlpha;
	public TweenAlpha m_taltevikTweenAlpha;
	public GameObject google;
	public GameObject obsalioBG;

	public void OnEndAlphaNextScene()
	{
		if(m_taltevikTweenAlpha.direction == AnimationOrTween.Direction.Forward)
		{
			Show(false);
			GChangeScene.RunAsync("SceneLogin", false);
		}
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
			Application.Quit();
	}

	public override void Awake()
	{
		base.Awake();
		m_tweenAlpha.delay = 0.0f;
		google.SetActive(false);
		obsalioBG.SetActive(true);
	}
}
