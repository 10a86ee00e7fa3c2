/*
 * Loads the stage tables in the background once the first load is done. Create builds a persistent
 * object whose coroutine calls LoadAllStage, steps the CSV loader until it returns false, and then
 * destroys the object. Static flags set from outside pause the stepping or set how many steps run
 * per frame. loaded is true before Create and again after the destroy, because Unity compares a
 * destroyed object equal to null.
 */
using UnityEngine;
using System.Collections;

public class LJLoadingStageCSV : MonoBehaviour
{
    #region Variable
    // Static Member Variable
    private static LJLoadingStageCSV g_Inst;
    private static int g_nDelayCount = 2;
    private static bool g_IsPause = false;
    // Member Variable
    #endregion // End of Variable

    #region Property
    // Normal Property
    public static bool loaded { get { return null == g_Inst; } }
    public static int delayCount { set { g_nDelayCount = value; } }
    public static bool pause { set { g_IsPause = value; } }
    #endregion // End of Property

    #region System Function
    /// <summary> 생성 </summary>
    public static void Create()
    {
        // 게임 오브젝트 만들기...
        GameObject cObject = new GameObject("LJLoadingStageCSV");
        g_Inst = cObject.AddComponent<LJLoadingStageCSV>();
    }
    #endregion // End of System Function

    #region MonoBehaviour
    private void Awake()
    {
        Object.DontDestroyOnLoad(this);
    }

    private IEnumerator Start()
    {
        yield return StartCoroutine(OnLoading());
    }
    #endregion

    #region Logic Function
    /// <summary> Loading 코루틴 </summary>
    private IEnumerator OnLoading()
    {

        GSingleton<LJCSVManager>.Inst.LoadAllStage();

        int nCount = 0;
        while (GSingleton<LJCSVManager>.Inst.csv.Load())
        {

            if(true == g_IsPause)
            {
                while(true == g_IsPause)
                {
                    yield return null;
                }
            }
            else
            {
                ++nCount; 
                // Only unpaused steps are counted. With delayCount 2, a frame is yielded after
                // steps 2, 4 and 6, so two Load calls run per frame; with 0 or less, nothing is
                // yielded and everything loads in one frame.
                if (0 < g_nDelayCount && 0 == nCount % g_nDelayCount)
                {
                    yield return null;
                }
            }
        }

        Object.Destroy(this.gameObject); // 오브젝트 삭제
    }

    #endregion // End of Logic Function
}
