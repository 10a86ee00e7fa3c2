/*
 * Pause panel that freezes game time when shown. On hide it either restores time directly during
 * stage exit or starts the LJUIPauseCount countdown.
 */
using UnityEngine;

public class LJUIPause : GUIBase
{
    public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
    {
        // Repeated calls with the same state are ignored, so pausing twice cannot stack effects.
        if (IsShow == isShow)
        {
            return;
        }

        base.Show(IsShow, eType);

        if (IsShow)
        {
            Time.timeScale = 0;

            // Hides any countdown still running, so a pause during the countdown keeps time
            // frozen.
            GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show(false, GUIBase.E_SHOW_TYPE.Hide);            //카운트 끄기
        }
        else
        {
			// When the stage is exiting, time is restored without a countdown, unless the fever
			// coroutine is running.
			if (GSingletonMono<LJStageManager>.Inst.state == LJStageManager.E_STATE.Exit)
			{
				if (!GSingletonMono<LJStageManager>.Inst.objChar.fever.IsCoroutine)
				{	// 피버 코루틴중에는 타임스케일 요술 금지
					Time.timeScale = 1;
				}
				return;
			}

			// The countdown starts only if time is still stopped. LJUIPauseCount sets timeScale
			// back to 1 when it reaches zero.
			if (Mathf.Approximately(Time.timeScale, 0))
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
			}
        }
    }    
    //-------------------------------------------------------------------------------
    // OnClick
    //-------------------------------------------------------------------------------
    
    public void OnClickContinue()
    {
        Show(false, GUIBase.E_SHOW_TYPE.Hide);
    }

    public void OnClickHome()
    {
        // Time is restored before the scene change so the loading and lobby scenes do not start
        // frozen.
        Time.timeScale = 1;

        LJSceneLobby.g_menuState = LJUIMenu.E_MENU.Total;

        LJSceneLoading.state = LJSceneLoading.E_STATE.Temp;
        LJSceneLoading.scene = "SceneLobby";
        GChangeScene.Run("SceneLoading", false);
    }
}
