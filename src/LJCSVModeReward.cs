/*
 * Loads reward rows from a CSV through the GCSVParser row callback and keeps them in a dictionary
 * keyed by mode and id. Each row becomes an S_Data whose fields sit behind lazily created
 * GCryptValue wrappers. A lookup that misses returns an empty S_Data instead of failing.
 */
using System.Collections.Generic;

public class LJCSVModeReward : GCSVParser {
    /// <summary>
    /// Rows keyed by nMode * 100 + nID; hashData hands out this same instance, so callers see and
    /// can change the live table.
    /// </summary>
    private Dictionary<int, S_Data>  m_hashData;
    /////////////////////////////////////////////////////////////
    public LJCSVModeReward() {
        m_hashData = new Dictionary<int, S_Data>();
        // Registers OnCallback, which the base parser calls once per row with column names mapped
        // to their text.
        SetCallback( new FuncNode(OnCallback) );
    }
    /////////////////////////////////////////////////////////////
    public Dictionary<int, S_Data>  hashData {
        get { return m_hashData; }
    }
    /////////////////////////////////////////////////////////////
    ~LJCSVModeReward() {
        // The finalizer calls Release, which clears the table after the base parser's own release.
        Release();
    }
    public override void Release() {
        base.Release();
        m_hashData.Clear();
    }
    /////////////////////////////////////////////////////////////
    public void OnCallback(Dictionary<string, string> hashValue) {
        S_Data stData;        
        stData = new S_Data();
        stData.nID                          = GetItem_Int(hashValue,        "id"                        );
        stData.strName                      = GetItem_Str(hashValue,        "name"                      );
        stData.strIcon                      = GetItem_Str(hashValue,        "icon"                      );
        stData.nMode                        = GetItem_Int(hashValue,        "mode"                      );
        stData.nScore                       = GetItem_Int(hashValue,        "score"                     );
        // Read as an int and cast without a range check, so a value with no E_REWARDTYPE member is
        // kept as it is.
        stData.eRewardtype                  = (E_REWARDTYPE)GetItem_Int(hashValue,        "rewardtype"                );
        stData.nRewardID                    = GetItem_Int(hashValue,        "rewardid"                  );
        stData.nAmount                      = GetItem_Int(hashValue,        "amount"                    );

        // Combined key: mode 2 with id 5 gives 205. Keys stay distinct only while ids within a
        // mode are below 100, and Dictionary.Add throws on a repeated key.
        m_hashData.Add(stData.nMode * 100 + stData.nID, stData);
    }
///////////////////////////////////////////////////////////////
    public S_Data GetData( int nMode, int nID ) {
        S_Data stData;
        // Uses the same key formula as OnCallback; on a miss the new S_Data creates its wrappers
        // as its properties are first used.
        if( m_hashData.TryGetValue(nMode * 100 + nID, out stData) ) return stData;
        return new S_Data();
    }
    ///////////////////////////////////////////////////////////////
    public enum E_REWARDTYPE {
        Donut   =  1,
        Gold    =  2,
        Item    =  3,
    }
    /// <summary>
    /// Returned by value, but its wrappers are compared with null and so are references. Copies
    /// taken from the table share them with the stored row, and a setter on such a copy changes
    /// that row.
    /// </summary>
    public struct S_Data {
        private GCryptValue<int>               cvID;
        private GCryptValue<string>            cvName;
        private GCryptValue<string>            cvIcon;
        private GCryptValue<int>               cvMode;
        private GCryptValue<int>               cvScore;
        private GCryptValue<int>               cvRewardtype;
        private GCryptValue<int>               cvRewardID;
        private GCryptValue<int>               cvAmount;
        public  int                            nID {
            get {               
                // A default struct holds null wrappers, so each getter and setter creates its
                // wrapper on first use.
                if (cvID == null)  cvID = new GCryptValue<int>();
                return cvID.value;    
            }
            set {
                if (cvID == null)  cvID = new GCryptValue<int>();
                cvID.value = value;
            }
        }
        public  string                         strName {
            get {               
                if (cvName == null)  cvName = new GCryptValue<string>();
                return cvName.value;    
            }
            set {
                if (cvName == null)  cvName = new GCryptValue<string>();
                cvName.value = value;
            }
        }
        public  string                         strIcon {
            get {               
                if (cvIcon == null)  cvIcon = new GCryptValue<string>();
                return cvIcon.value;    
            }
            set {
                if (cvIcon == null)  cvIcon = new GCryptValue<string>();
                cvIcon.value = value;
            }
        }
        public  int                            nMode {
            get {               
                if (cvMode == null)  cvMode = new GCryptValue<int>();
                return cvMode.value;    
            }
            set {
                if (cvMode == null)  cvMode = new GCryptValue<int>();
                cvMode.value = value;
            }
        }
        public  int                            nScore {
            get {               
                if (cvScore == null)  cvScore = new GCryptValue<int>();
                return cvScore.value;    
            }
            set {
                if (cvScore == null)  cvScore = new GCryptValue<int>();
                cvScore.value = value;
            }
        }
        public  E_REWARDTYPE                   eRewardtype {
            get {               
                if (cvRewardtype == null)  cvRewardtype = new GCryptValue<int>();
                // Stored as int and cast back to the enum on every read.
                return (E_REWARDTYPE)cvRewardtype.value;    
            }
            set {
                if (cvRewardtype == null)  cvRewardtype = new GCryptValue<int>();
                cvRewardtype.value = (int)value;
            }
        }
        public  int                            nRewardID {
            get {               
                if (cvRewardID == null)  cvRewardID = new GCryptValue<int>();
                return cvRewardID.value;    
            }
            set {
                if (cvRewardID == null)  cvRewardID = new GCryptValue<int>();
                cvRewardID.value = value;
            }
        }
        public  int                            nAmount {
            get {               
                if (cvAmount == null)  cvAmount = new GCryptValue<int>();
                return cvAmount.value;    
            }
            set {
                if (cvAmount == null)  cvAmount = new GCryptValue<int>();
                cvAmount.value = value;
            }
        }
    }
}
