using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change. With IsFade the screen fades out through LJUIScreenFade before the load and fades
/// back in on the first frame of the new scene; without it Run loads at once.
/// </summary>
public static class GChangeScene
{
    public static void Run(string strScene, bool IsFade = true)
    {
        if (IsFade)
            GSingletonMono<GUIManager>.Inst.StartCoroutine(_OnRun(strScene, true));
        else
            SceneManager.LoadScene(strScene);
    }

    /// <summary>
    /// Leaves the calling frame alone: the load starts from a coroutine on a later frame.
    /// </summary>
    public static void RunAsync(string strScene, bool IsFade)
    {
        GSingletonMono<GUIManager>.Inst.StartCoroutine(_OnRun(strScene, IsFade));
    }

    private static IEnumerator _OnRun(string strScene, bool IsFade)
    {
        LJUIScreenFade ui = null;
        if (IsFade)
        {
            ui = GSingletonMono<GUIManager>.Inst.Get<LJUIScreenFade>();
            ui.fade = LJUIScreenFade.E_FADE.Out;

            // The tween turns itself off when the screen is covered.
            while (ui.tweenAlpah.enabled)
                yield return null;
        }

        yield return null;
        SceneManager.LoadScene(strScene);

        // The level load hides the overlay shown in the old scene, so it is shown again to fade in.
        yield return null;
        if (null != ui)
            ui.fade = LJUIScreenFade.E_FADE.In;
    }
}
