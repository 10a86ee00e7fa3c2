/*
 * Runs the first load as a coroutine on a GameObject of its own that survives scene changes. After
 * a two-second wait it sets up fonts and the UI language once, calls the CSV loader each frame
 * until it returns false, registers and loads every asset under the UI/Prefabs resource folder,
 * and shows the title screen. It then calls GGC.gc, destroys its own object and creates
 * LJLoadingStageCSV to load the stage tables. Init is static and guarded by the init flag, so
 * every call after the first returns at once.
 */
using System.Collections;
using UnityEngine;

public class LJLoading : MonoBehaviour
{
    /// <summary> 생성 </summary>
    public static LJLoading Create()
    {
        GameObject cObject = new GameObject("LJLoading");
        return cObject.AddComponent<LJLoading>();
    }

    private static bool init = false;

    #region MonoBehaviour
    private void Awake()
    {
        // Applied to a component, DontDestroyOnLoad keeps its whole GameObject alive through scene
        // loads until the Destroy call at the end of loading.
        Object.DontDestroyOnLoad(this);
    }

    private IEnumerator Start()
    {
        // Unity runs a Start that returns IEnumerator as a coroutine, so loading begins on the
        // object's first frame.
        yield return StartCoroutine(OnLoading());
    }
    #endregion

    /// <summary> Loading 코루틴 </summary>
    private IEnumerator OnLoading()
    {
        yield return new WaitForSeconds(2);

        Init();


        #region CSV
        // Load is called once per frame, and the loop ends only when it returns false. UI setup
        // therefore waits until the CSV tables are done.
        while (GSingleton<LJCSVManager>.Inst.csv.Load()) { yield return null; }

        #endregion

        #region UI
        string strPath = "UI/Prefabs";
        Object[] arrObject = Resources.LoadAll(strPath);
        for (int Loop = 0; Loop < arrObject.Length; ++Loop)
            GSingletonMono<GUIManager>.Inst.AddObject(strPath, arrObject[Loop].name);
        yield return null;
        while (GSingletonMono<GUIManager>.Inst.LoadObject()) { yield return null; }


        GSingletonMono<GUIManager>.Inst.Get<LJUITitle>().Show(true, GUIBase.E_SHOW_TYPE.Default);
        yield return null;
        #endregion

        GGC.gc();
        // Unity destroys the object only after the current frame's update, so the next line still
        // runs.
        Object.Destroy(this.gameObject);    // 오브젝트 삭제

        LJLoadingStageCSV.Create();
    }




    public static void Init()
    {
        // The flag makes fonts and language be set only once, however many callers reach Init.
        if (true == init)
        {
            return;
        }

        // 폰트 등록
        GSingletonMono<GUIManager>.Inst.AddFont("Korean", "Font/larva_Bold"); // 한국어
        GSingletonMono<GUIManager>.Inst.AddFont("English", "Font/larva_Bold"); // 영어
        GSingletonMono<GUIManager>.Inst.AddFont("Japanese", "Font/larva_Bold"); // 일본어
        GSingletonMono<GUIManager>.Inst.AddFont("Chinese1", "Font/larva_Bold"); // 중국어
        GSingletonMono<GUIManager>.Inst.AddFont("Chinese2", "Font/larva_Bold"); // 중국어      
        // German, French and Spanish use the NotoSans-Bold font; the other seven keys use
        // larva_Bold.
        GSingletonMono<GUIManager>.Inst.AddFont("German", "Font/NotoSans-Bold"); // 독일어
        GSingletonMono<GUIManager>.Inst.AddFont("French", "Font/NotoSans-Bold"); // 프랑스어
        GSingletonMono<GUIManager>.Inst.AddFont("Spanish", "Font/NotoSans-Bold"); // 스페인어
        GSingletonMono<GUIManager>.Inst.AddFont("Indonesia", "Font/larva_Bold"); // 인도네시아어
        GSingletonMono<GUIManager>.Inst.AddFont("Thai", "Font/larva_Bold"); // 태국어

        // Localization Path
        GUIManager.SetLocalizationPath("CSV");

        // The switch only picks a fallback: a language already saved under the Language key in
        // PlayerPrefs wins over the system language. Each string it can produce matches one of the
        // ten font keys registered above.
        string __strLanguage = "English";
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean: // 한국어
                __strLanguage = "Korean";
                break;
            case SystemLanguage.Japanese: // 일본어
                __strLanguage = "Japanese";
                break;
            case SystemLanguage.ChineseSimplified: // 중국어(Simplified)
                __strLanguage = "Chinese1";
                break;
            case SystemLanguage.ChineseTraditional: // 중국어(Traditional)
                __strLanguage = "Chinese2";
                break;
            case SystemLanguage.German: // 독일어
                __strLanguage = "German";
                break;
            case SystemLanguage.French: // 프랑스어
                __strLanguage = "French";
                break;
            case SystemLanguage.Spanish: // 스페인어
                __strLanguage = "Spanish";
                break;
            case SystemLanguage.Indonesian: // 인도네시아어
                // This value matches the "Indonesia" font key registered
                // above.
                __strLanguage = "Indonesia";
                break;
            case SystemLanguage.Thai: // 태국어
                __strLanguage = "Thai";
                break;
            default:
                __strLanguage = "English";
                break;
        }


        // 시스템의 기본 언어를 가져옴...
        Localization.language = PlayerPrefs.GetString("Language", __strLanguage);

        init = true;
    }
}
