/*
 * Permission prompt. Quit exits the application; the request button hides the prompt and asks the
 * permission scene to request permissions.
 */
using UnityEngine;

public class LJUIPermission : GUIBase
{
    //-------------------------------------------------------------------------------
    // OnClick
    // -------------------------------------------------------------------------------
    public void OnClickQuit()
    {
        Application.Quit();
    }

    public void OnClickRequestPermission()
    {
        Show(false, E_SHOW_TYPE.Hide);

        LJScenePermission.g_Inst.RequestPermission();       //최초 권한
    }
}
