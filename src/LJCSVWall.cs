/*
 * Turns each table row passed to OnCallback into an S_Data record and indexes it two ways: by id
 * in m_hashData and, for rows whose fever column is true, by mode in m_hashFever. The constructor
 * hands OnCallback to the base parser through SetCallback, so the maps fill only when the parser
 * invokes it. GetData and GetFeverID then only read the maps. Release, which the finalizer also
 * runs, calls the base release and then empties both maps.
 */
using System.Collections.Generic;

public class LJCSVWall : GCSVParser
{
    /// <summary>
    /// Every value sits in a GCryptValue wrapper. A struct made by new S_Data() or by default has
    /// all six wrapper fields null, so each accessor creates its wrapper on the first get or set
    /// before it touches value.
    /// </summary>
    public struct S_Data
    {
        private GCryptValue<int> cvID;
        private GCryptValue<string> cvName;
        private GCryptValue<string> cvPrefab;
        private GCryptValue<bool> cvTheme;
        private GCryptValue<bool> cvFever;
        private GCryptValue<int> cvMode;

        public int nID
        {
            get
            {
                if(null == cvID)
                    cvID = new GCryptValue<int>();

                return cvID.value;
            }


            set
            {
                if (null == cvID)
                    cvID = new GCryptValue<int>();

                cvID.value = value;
            }

        }


        public string strName
        {
            get
            {
                if (null == cvName)
                    cvName = new GCryptValue<string>();

                return cvName.value;
            }


            set
            {
                if (null == cvName)
                    cvName = new GCryptValue<string>();

                cvName.value = value;
            }
        }


        public string strPrefab
        {
            get
            {
                if (null == cvPrefab)
                    cvPrefab = new GCryptValue<string>();

                return cvPrefab.value;
            }


            set
            {
                if (null == cvPrefab)
                    cvPrefab = new GCryptValue<string>();

                cvPrefab.value = value;
            }
        }


        public bool IsTheme
        {
            get
            {
                if (null == cvTheme)
                    cvTheme = new GCryptValue<bool>();

                return cvTheme.value;
            }


            set
            {
                if (null == cvTheme)
                    cvTheme = new GCryptValue<bool>();

                cvTheme.value = value;
            }
        }


        public bool IsFever
        {
            get
            {
                if(null == cvFever)
                    cvFever = new GCryptValue<bool>();

                return cvFever.value;
            }


            set
            {
                if (null == cvFever)
                    cvFever = new GCryptValue<bool>();

                cvFever.value = value;
            }
        }


        public int nMode
        {
            get
            {
                if(null == cvMode)
                    cvMode = new GCryptValue<int>();

                return cvMode.value;
            }


            set
            {
                if (null == cvMode)
                    cvMode = new GCryptValue<int>();

                cvMode.value = value;
            }
        }
    }
    #region Variable
    // Event
    // Property
    public Dictionary<int, S_Data> hashData { get { return this.m_hashData; } }
    // Member Variable
    private Dictionary<int, S_Data> m_hashData;
    /// <summary>
    /// Maps a mode to the id of the fever row for that mode. Only rows whose fever column is true
    /// are added, and GetFeverID is its only reader.
    /// </summary>
    private Dictionary<int, int> m_hashFever;
    #endregion // End of Variable

    #region System Function
    /// <summary> 생성자 </summary>
    public LJCSVWall()
    {
        this.m_hashData = new Dictionary<int, S_Data>();
        this.m_hashFever = new Dictionary<int, int>();
        // Registers OnCallback with the base parser; until that parser calls it, both maps stay
        // empty.
        this.SetCallback(new FuncNode(OnCallback));
    }

    /// <summary> 소멸자 </summary>
    ~LJCSVWall() { Release(); }

    /// <summary> 해제 </summary>
    public override void Release()
    {
        // Runs the base release first and then clears the two maps. Records already returned by
        // GetData are copies and are not affected.
        base.Release();
        m_hashData.Clear();
        m_hashFever.Clear();
    }
    #endregion // End of System Function

    #region Logic Function
    /// <summary>
    /// Receives one row as column name to string value and reads the id, name, prefab, theme, fever
    /// and mode columns through the base GetItem helpers.
    /// </summary>
    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Data cData = new S_Data();
        cData.nID = GetItem_Int(hashValue, "id");
        cData.strName = GetItem_Str(hashValue, "name");
        cData.strPrefab = GetItem_Str(hashValue, "prefab");
        cData.IsTheme = GetItem_Bool(hashValue, "theme");

        cData.IsFever = GetItem_Bool(hashValue, "fever");
        cData.nMode = GetItem_Int(hashValue, "mode");

        if (cData.IsFever)
        {
            // Dictionary.Add throws if two fever rows share a mode. This insert runs before the id
            // insert below, so a fever row with a duplicate id still lands in m_hashFever before
            // that insert throws.
            m_hashFever.Add(cData.nMode, cData.nID);
        }

        // Dictionary.Add throws an ArgumentException when two rows share an id, so ids in the
        // table must be unique.
        m_hashData.Add(cData.nID, cData);
    }

    /// <summary> 데이터 구하기 </summary>
    public S_Data GetData(int nID)
    {
        S_Data combo;
        // Returns a copy of the stored record. For an unknown id the caller gets a fresh S_Data
        // whose wrappers are created on first read.
        if (this.m_hashData.TryGetValue(nID, out combo))
        {
            return combo;
        }

        return new S_Data();
    }

    /// <summary>
    /// Falls back to mode 0 when a mode has no fever row. For example, with fever rows mode 0 → id
    /// 7 and mode 2 → id 9, GetFeverID(2) returns 9 and GetFeverID(5) returns 7. Without a mode-0
    /// row, GetFeverID(5) returns 0, because TryGetValue leaves ID at 0.
    /// </summary>
    public int GetFeverID(int nMode)
    {
        int ID = 0;

        if(this.m_hashFever.TryGetValue(nMode, out ID))
        {
            return ID;
        }

        // Ends the fallback, so the recursion goes at most one level deep.
        if (0 == nMode)
        {
            return ID;
        }

        return GetFeverID(0);
    }
    #endregion // End of Logic Function
}
