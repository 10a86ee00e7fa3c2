/*
 * Keeps UI windows keyed by type name: AddObject queues a resource path, LoadObject loads queued
 * entries from Resources, DuplicateUI instantiates an inactive copy under the manager, Get caches
 * one instance per type and GetPool keeps lists of reusable copies chosen by isUsed. Windows
 * register themselves through Add in their Awake. On a scene load it removes queued Destroy-type
 * windows and, if another GUIManager exists, hands its collections and windows to it and destroys
 * itself. It also spaces out step windows on a timer, maps language keys to font paths and offers
 * static formatting helpers.
 */
using System.Collections.Generic;
using UnityEngine;


//------------------------------------------------------------------------------
[AddComponentMenu("Soltevo/UI/GUIManager")]
public class GUIManager : GSingletonMono<GUIManager>
{
    public class UIObject
    {
        public string strPath;
        public string strResID;
        /// <summary>
        /// Stays null until LoadObject handles this entry, or when the load fails.
        /// </summary>
        public Object objectUI = null;
    }

    //-------------------------------------------------------------------------------
    // Get/Set
    public Transform tmCache
    {
        get
        {
            if (null == m_tmCache) m_tmCache = transform;
            return m_tmCache;
        }
    }

    /// <summary>
    /// Default folder used by GetLoad&lt;T&gt;() and by DuplicateUI for unregistered types.
    /// </summary>
    public string resPath
    {
        get;
        set;
    }

    //-------------------------------------------------------------------------------
    // Global Value
    private static int g_nFrameCount = 0;
    private static string g_strLocalizationPath = string.Empty;

    //-------------------------------------------------------------------------------
    // Unity Function
    private void Start()
    {
    }

    //-------------------------------------------------------------------------------
    // Function
    public void AddFont(string strKey, string strPath)
    {
        // Dictionary.Add throws when the key is already registered.
        m_hashFontPath.Add(strKey, strPath);
    }

    /// <summary>
    /// Returns null for an unknown key or a missing resource; the font is loaded on each call.
    /// </summary>
    public Font GetFont(string strKey)
    {
        string strOutput = string.Empty;
        if (!m_hashFontPath.TryGetValue(strKey, out strOutput))
            return null;

        Font fontOutput = Resources.Load<Font>(strOutput);
        if (null == fontOutput)
            return null;

        return fontOutput;
    }

    public int GetFontCount()
    {
        return m_hashFontPath.Count;
    }

    //-------------------------------------------------------------------------------
    // Callback
    private void OnLevelWasLoaded(int nLevel)
    {
        // 레벨이 변경되었을 경우 파괴하는 리스트의 UI 파괴
        int nCount = m_listDestroy.Count;
        // Walks backward so RemoveAt skips nothing. Destroyed windows and those last shown in
        // another scene go: shown in scene 2 and disabled, then scene 3 loads, it is destroyed;
        // reloading scene 2 keeps it. Remove works by type name, so it destroys the instance
        // cached for that type.
        while (nCount > 0)
        {
            GUIBase uiBase = m_listDestroy[--nCount];
            if (null == uiBase || uiBase.loadLevel != nLevel)
            {
                Remove(uiBase);
                m_listDestroy.RemoveAt(nCount);
            }
        }

        // When a new scene brings another GUIManager, this shared instance passes the first other
        // one its collections, the same list and dictionary objects, reparents its loaded windows
        // to it, then destroys itself and makes the other one g_Instance.
        if (this == g_Instance && g_nFrameCount != Time.frameCount)
        {
            GUIManager[] aryGUIManager = FindObjectsOfType<GUIManager>();
            for (int i = 0; i < aryGUIManager.Length; ++i)
            {
                if (aryGUIManager[i] != this)
                {
                    // Reparenting first keeps the windows alive when this object is destroyed.
                    for (int j = 0, max = m_listLoaded.Count; j < max; ++j)
                        m_listLoaded[j].tmCache.parent = aryGUIManager[i].tmCache;

                    aryGUIManager[i].resPath = this.resPath;
                    aryGUIManager[i].m_hashList = this.m_hashList;
                    aryGUIManager[i].m_listLoaded = this.m_listLoaded;
                    aryGUIManager[i].m_hashObject = this.m_hashObject;
                    aryGUIManager[i].m_hashDuplicate = this.m_hashDuplicate;
                    aryGUIManager[i].m_listObject = this.m_listObject;
                    aryGUIManager[i].m_listStep = this.m_listStep;
                    aryGUIManager[i].m_hashStep = this.m_hashStep;
                    aryGUIManager[i].m_listDestroy = this.m_listDestroy;
                    aryGUIManager[i].m_hashFontPath = this.m_hashFontPath;

                    Destroy(this.gameObject);
                    g_Instance = aryGUIManager[i];
                    break;
                }
            }
            g_nFrameCount = Time.frameCount;
        }
    }

    // Step UI Function
    private void OnPlayStep()
    {
        // Each tick shows the oldest queued window as Hide-type; once the queue is empty the
        // repeat is cancelled.
        if (0 < m_listStep.Count)
        {
            m_listStep[0].Show(true, GUIBase.E_SHOW_TYPE.Hide);
            m_listStep.RemoveAt(0);
        }
        else
        {
            CancelInvoke("OnPlayStep");
        }
    }

    private void OnResetStep()
    {
        m_hashStep.Clear();
    }

    /// <summary>
    /// Counts calls per target until one second passes without a call to any target. The first call
    /// for a target returns 1 and queues nothing; later ones increment and, with IsAddList, queue
    /// the window. e.g. three quick calls for one target return 1, 2 and 3, and the second and
    /// third windows appear 0.1 s apart.
    /// </summary>
    public int GetStepCount(Transform tmTarget, GUIBase ui, bool IsAddList)
    {
        if (m_hashStep.ContainsKey(tmTarget))
        {
            ++m_hashStep[tmTarget];
            if (IsAddList)
            {
                // The repeat starts only when the queue is empty, so one timer drains it.
                if (0 == m_listStep.Count) InvokeRepeating("OnPlayStep", 0.1f, 0.1f);
                m_listStep.Add(ui);
            }
        }
        else
        {
            m_hashStep[tmTarget] = 1;
        }

        // 스탭 카운트를 초기화 시켜준다.
        CancelInvoke("OnResetStep");
        // Restarting the timer makes counts clear one second after the last call.
        Invoke("OnResetStep", 1.0f);

        return m_hashStep[tmTarget];
    }

    //-------------------------------------------------------------------------------
    public void AddObject(string strPath, string strResID)
    {
        // The first registration for a resID wins; later paths are ignored.
        UIObject uiObject = null;
        if (m_hashObject.TryGetValue(strResID, out uiObject))
        {
            // 이미 등록되어 있기 때문에 그냥 무시한다.
        }
        else
        {
            uiObject = new UIObject();
            uiObject.strPath    = strPath;
            uiObject.strResID   = strResID;

            m_hashObject.Add(strResID, uiObject);
            m_listObject.Add(uiObject);
        }
    }

    public bool LoadObject()
    {
        // Loads only the most recently queued entry and drops it from the queue; the result tells
        // whether entries remain, so a caller can loop until it returns false.
        int nIndex = m_listObject.Count - 1;
        if (0 <= nIndex)
        {
            UIObject uiObject   = m_listObject[nIndex];
            string strPath      = uiObject.strPath + "/" + uiObject.strResID;

            uiObject.objectUI   = Resources.Load(strPath);
            m_listObject.RemoveAt(nIndex);
        }

        return (0 < m_listObject.Count);
    }

    public T GetLoad<T>() where T : GUIBase
    {
        string strResID = typeof(T).ToString();

        // If T was already registered, AddObject adds nothing and LoadObject loads whatever entry
        // is last in the queue.
        AddObject(resPath, strResID);

        LoadObject();

        return Get<T>(strResID);
    }

    public T GetLoad<T>(string strPath) where T : GUIBase
    {
        string strResID = typeof(T).ToString();

        AddObject(strPath, strResID);

        LoadObject();

        return Get<T>(strResID);
    }

    public T Get<T>() where T : GUIBase
    {
        string strResID = typeof(T).ToString();
        return Get<T>(strResID);
    }

    public T Get<T>(string strResID) where T : GUIBase
    {
        GUIBase uiOutput = null;
        // A cached window is returned as is; otherwise an active instance in the scene is used,
        // then an inactive copy from DuplicateUI. Null results aren't cached.
        if (!m_hashList.TryGetValue(strResID, out uiOutput))
        {
            uiOutput = FindObjectOfType<T>() as GUIBase;
            if (null == uiOutput)
            {
                uiOutput = DuplicateUI<T>(strResID);
            }

            if (null != uiOutput)
            {
                m_hashList.Add(strResID, uiOutput);
            }
        }

        return (uiOutput as T);
    }

    public T DuplicateUI<T>(string strResID) where T : GUIBase
    {
        UIObject uiObject = null;
        if (m_hashObject.TryGetValue(strResID, out uiObject))
        {
            GameObject goUI     = null;
            Transform  tmUI     = null;

            // 폴더가 잘못되거나 없는 등의 이유로 복사되지 않았다면 새로 컴포넌트를 만들어준다.
            if (null == uiObject.objectUI)
            {
                // Without a loaded prefab, an empty object carrying only T is built instead.
                goUI = new GameObject(strResID);
                goUI.AddComponent<T>();
            }
            else
            {
                goUI = Instantiate(uiObject.objectUI) as GameObject;
                goUI.name = strResID;
            }

            tmUI              = goUI.transform;
            tmUI.parent       = tmCache;
            tmUI.localPosition= Vector3.zero;
            tmUI.localRotation= Quaternion.identity;
            tmUI.localScale   = Vector3.one;

            // The copy shares the manager's layer, and SetActive(false) runs an enabled GUIBase's
            // OnDisable, leaving isUsed false.
            goUI.layer = gameObject.layer;
            goUI.SetActive(false);

            // Null if the root object lacks a T component.
            return goUI.GetComponent<T>();
        }
        else if (!string.IsNullOrEmpty(resPath))
        {
            // 리스트에 없을경우 resPath를 참고하여 리소스를 로드한다.
            AddObject(resPath, strResID);
            // LoadObject loads this newly added last entry, so the recursive call takes the
            // registered branch.
            LoadObject();

            return DuplicateUI<T>(strResID);
        }

        // Null when the type is unregistered and resPath is empty.
        return null;
    }

    //-------------------------------------------------------------------------------
    public T GetPool<T>(bool IsShow = true, GUIBase.E_SHOW_TYPE eType=GUIBase.E_SHOW_TYPE.Default) where T : GUIBase
    {
        string strResID = typeof(T).ToString();

        List<GUIBase> listPool = null;
        // Each type gets its own pool list on first use.
        if (!m_hashDuplicate.TryGetValue(strResID, out listPool))
        {
            listPool = new List<GUIBase>();
            m_hashDuplicate.Add(strResID, listPool);
        }

        int nMax = listPool.Count;
        // Scans from the end, dropping destroyed copies and handing out the first unused one;
        // isUsed is set before Show so the copy is claimed even if Show leaves it inactive.
        while (nMax > 0)
        {
            GUIBase uiBase = listPool[--nMax];
            if (null == uiBase)
            {
                listPool.RemoveAt(nMax);
            }
            else if (!uiBase.isUsed)
            {
                uiBase.isUsed = true;
                uiBase.Show(IsShow, eType);
                return uiBase as T;
            }
        }

        // New copies join the pool; with IsShow false a copy without an animation stays inactive
        // and unused, so the next call reuses it.
        T tUI = DuplicateUI<T>(strResID);
        if (null != tUI)
        {
            listPool.Add(tUI);
            tUI.Show(IsShow, eType);
        }

        return tUI;
    }

    /// <summary>
    /// Returns null when the type has never been pooled.
    /// </summary>
    public List<GUIBase> GetPoolList<T>() where T : GUIBase
    {
        string strResID = typeof(T).ToString();

        List<GUIBase> listPool = null;
        if (m_hashDuplicate.TryGetValue(strResID, out listPool))
        {
            return listPool;
        }

        return listPool;
    }

    //-------------------------------------------------------------------------------
    public void Add(GUIBase uiBase)
    {
        for (int i = 0, max = m_listLoaded.Count; i < max; ++i)
        {
            // GUIManager.Add(GUIBase) 에서 
            // 1. 이미등록된 오브젝트 일 경우 리스트에만 추가 하지 않음
            // 2. 해당 오브젝트와 같은 타입의 오브젝트가 이미 등록 되어 있을 경우 제거시킴
            // 3. 위와 같은 2번 경우에서 해당 오브젝트를 Destroy시키면 m_hashList에는 해당 타입의 오브젝트가 등록되어 있지 않을대 예외처리가 발생함.
            // 4. 이를 임시방편으로 막을 수 있도록 GUIPoup중 Duplicate속성이 true인 경우 Destroy시키지 않도록 작업

            if (m_listLoaded[i] == uiBase)
                return;
            else if (m_listLoaded[i].GetType() == uiBase.GetType())
            {
                if (!m_hashDuplicate.ContainsKey(uiBase.resID))
                    Destroy(uiBase.gameObject);
                return;
            }
        }

        // Only the first instance of each type reaches m_listLoaded, so later pooled copies are
        // left out of Show(bool) and of the scene-change handover.
        m_listLoaded.Add(uiBase);
    }

    public void Remove<T>() where T : GUIBase
    {
        string strResID = typeof(T).ToString();
        Remove(strResID);
    }

    public void Remove(GUIBase uiBase)
    {
        if (null == uiBase) return;
        Remove(uiBase.resID);
    }

    /// <summary>
    /// Destroys only the instance cached under the name and drops it from both collections; unknown
    /// names do nothing.
    /// </summary>
    public void Remove(string strResID)
    {
        GUIBase uiBase = null;
        if (m_hashList.TryGetValue(strResID, out uiBase))
        {
            m_hashList.Remove(strResID);
            m_listLoaded.Remove(uiBase);
            Destroy(uiBase.gameObject);
        }
    }

    /// <summary>
    /// Each window's Show uses its default Hide type, so showing all marks them Hide-type and
    /// records the current scene.
    /// </summary>
    public void Show(bool IsShow)
    {
        for (int i = 0, max = m_listLoaded.Count; i < max; ++i)
        {
            m_listLoaded[i].Show(IsShow);
        }
    }

    public void AddDestroyUI(GUIBase uiBase)
    {
        // Keeps each window at most once.
        if (!m_listDestroy.Contains(uiBase)) m_listDestroy.Add(uiBase);
    }

    public void RemoveDestroyUI(GUIBase uiBase)
    {
        m_listDestroy.Remove(uiBase);
    }

    //-------------------------------------------------------------------------------
    // Util Function
    public static string NumberFormat(int value)
    {
        // Current-culture grouping with no decimals, e.g. 1234567 as 1,234,567 in en-US.
        return value.ToString("N0");
    }

    public static string NumberFormat(float value)
    {
        // Uses the culture's default decimal count, e.g. 1234.5 as 1,234.50 in en-US.
        return value.ToString("N");
    }

    public static string TimeToString(float fTime)
    {
        // The fraction is dropped first, e.g. 59.9 shows as 00:59.
        return TimeToString(Mathf.FloorToInt(fTime));
    }

    public static string TimeToString(int nTime)
    {
        // Minutes aren't capped: 125 gives 02:05 and 3725 gives 62:05.
        int nSecond = nTime % 60;
        int nMin = nTime / 60;
        return string.Format("{0:D2}:{1:D2}", nMin, nSecond);
    }

    public static void EnableButton(UIButton button, bool IsEnable)
    {
        // Acts only on a change, setting the matching color state along with enabled.
        if (button.enabled != IsEnable)
        {
            button.enabled = IsEnable;
            button.SetState(IsEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        }
    }

    public static void SetLocalizationPath(string strPath)
    {
        g_strLocalizationPath = strPath;
        // NGUI's Localization then reads its files through LoadFunction from the folder given
        // here.
        Localization.loadFunction = LoadFunction;
    }

    public static byte[] LoadFunction(string path)
    {
        TextAsset txt = Resources.Load<TextAsset>(g_strLocalizationPath + "/" + path);
        if (txt != null) return txt.bytes;
        // Null when the TextAsset isn't found.
        return null;
    }

    public static void TextColorRedGreen(UILabel lb, int value1, int value2)
    {
        // Equal values count as green.
        if (value1 < value2)
            lb.color = Color.red;
        else
            lb.color = Color.green;
    }
   
    //-------------------------------------------------------------------------------
    private Transform m_tmCache = null;

    /// <summary>
    /// One cached window per type name, filled by Get.
    /// </summary>
    private Dictionary<string, GUIBase> m_hashList = new Dictionary<string, GUIBase>();
    /// <summary>
    /// Windows registered through Add, one per type.
    /// </summary>
    private List<GUIBase> m_listLoaded = new List<GUIBase>();
    /// <summary>
    /// Every registered resource entry, kept after loading.
    /// </summary>
    private Dictionary<string, UIObject> m_hashObject = new Dictionary<string, UIObject>();
    /// <summary>
    /// Pools built by GetPool, keyed by type name.
    /// </summary>
    private Dictionary<string, List<GUIBase>> m_hashDuplicate = new Dictionary<string, List<GUIBase>>();
    /// <summary>
    /// Entries waiting for LoadObject, taken from the end.
    /// </summary>
    private List<UIObject> m_listObject = new List<UIObject>();

    /// <summary>
    /// Windows waiting for OnPlayStep, shown from the front.
    /// </summary>
    private List<GUIBase> m_listStep = new List<GUIBase>();
    private Dictionary<Transform, int> m_hashStep = new Dictionary<Transform, int>();

    /// <summary>
    /// Destroy-type windows disabled since the last scene load.
    /// </summary>
    private List<GUIBase> m_listDestroy = new List<GUIBase>();

    /// <summary>
    /// Language key to the Resources path of its font.
    /// </summary>
    private Dictionary<string, string> m_hashFontPath = new Dictionary<string,string>();
}
