/*
 * Parses movement pattern rows from a CSV into S_Data entries keyed by id, each with a waypoint
 * array read from numbered column groups. For Patrol rows the array is extended with the inner
 * points in reverse order, so walking it to the end and wrapping goes back and forth. Fields go
 * through lazily created GCryptValue wrappers, and lookups that miss return an empty S_Data.
 */
using System.Collections.Generic;
using UnityEngine;

public class LJCSVMovePattern : GCSVParser {
    /// <summary>
    /// Patterns keyed by id; Dictionary.Add in OnCallback throws if an id appears twice.
    /// </summary>
    private Dictionary<int, S_Data>     m_hashData;
    /////////////////////////////////////////////////////////////
    public LJCSVMovePattern() {
        m_hashData = new Dictionary<int, S_Data>();
        SetCallback( new FuncNode(OnCallback) );
    }
    /////////////////////////////////////////////////////////////
    ~LJCSVMovePattern() {
        // The finalizer calls Release, clearing the table after the base parser's own release.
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
        // The type column is read as a float, and the cast truncates toward zero, so 2.0 and 2.7
        // both give Patrol.
        stData.eType                        = (E_TYPE)GetItem_Float(hashValue,        "type"                      );
        stData.fStartDelay                  = GetItem_Float(hashValue,        "start_delay"               );
        stData.IsDirRotate                  = GetItem_Bool(hashValue,        "dir_rotate"                );
        // movement_count sets how many column groups are read, with suffixes 1 through i.
        int i = GetItem_Int(hashValue,        "movement_count"            );
        // Patrol adds i - 2 slots for the return leg, so i = 4 gives 6 slots; Patrol rows need a
        // movement_count of at least 2 for the loop below to fit.
        stData.stWayPoint = new S_WayPoint[i + (stData.eType == E_TYPE.Patrol ? (i - 2) : 0)];
        for(int j = 0; j < i; ++j ) {
            string strNum = (j + 1).ToString();
            // Writing through the array element works because an array element is a variable, so
            // the struct is changed in place rather than through a copy.
            stData.stWayPoint[j].vMovement.x        = GetItem_Float(hashValue,      "movement_x" + strNum       );
            stData.stWayPoint[j].vMovement.y        = GetItem_Float(hashValue,      "movement_y" + strNum       );
            stData.stWayPoint[j].vMovement.z        = GetItem_Float(hashValue,      "movement_z" + strNum       );
            stData.stWayPoint[j].fDelay             = GetItem_Float(hashValue,      "movement_delay" + strNum   );
            stData.stWayPoint[j].fSpeed             = GetItem_Float(hashValue,      "movement_speed" + strNum   );
            stData.stWayPoint[j].fAccSpeed          = GetItem_Float(hashValue,      "movement_acc_speed" + strNum   );
            stData.stWayPoint[j].vRotate.x          = GetItem_Float(hashValue,      "movement_rotx" + strNum    );
            stData.stWayPoint[j].vRotate.y          = GetItem_Float(hashValue,      "movement_roty" + strNum    );
            stData.stWayPoint[j].vRotate.z          = GetItem_Float(hashValue,      "movement_rotz" + strNum    );
        }
        // Runs only when return-leg slots were added.
        if( stData.stWayPoint.Length != i ) {
            for( int j = i; j < stData.stWayPoint.Length; ++j ) {
                // Mirrors the inner points: with i = 4, slot 4 copies slot 2 and slot 5 copies
                // slot 1, giving the order 0,1,2,3,2,1 without repeating either endpoint.
                int x = i + (i - j - 2);
                stData.stWayPoint[j].vMovement      = stData.stWayPoint[x].vMovement;
                stData.stWayPoint[j].fDelay         = stData.stWayPoint[x].fDelay;
                stData.stWayPoint[j].fSpeed         = stData.stWayPoint[x].fSpeed;
                stData.stWayPoint[j].fAccSpeed      = stData.stWayPoint[x].fAccSpeed;
                stData.stWayPoint[j].vRotate        = stData.stWayPoint[x].vRotate;
            }
        }
        // The struct is copied into the table, and the copy keeps a reference to the same waypoint
        // array.
        m_hashData.Add(stData.nID, stData);
    }
    /////////////////////////////////////////////////////////////
    public S_Data GetData( int nID ) {
        S_Data stData;
        if( m_hashData.TryGetValue(nID, out stData) ) return stData;
        // On a miss stWayPoint is null, so callers must check it before indexing.
        return new S_Data();
    }
    /////////////////////////////////////////////////////////////
    public enum E_TYPE {
        /// <summary>
        /// Total equals the number of members before it.
        /// </summary>
        Once            =  0,
        Loop            =  1,
        Patrol          =  2,
        Total           =  3,
    }
    /// <summary>
    /// One waypoint: movement and rotation vectors are plain fields, while delay and speeds go
    /// through wrappers.
    /// </summary>
    public struct S_WayPoint {
        public  Vector3                        vMovement;
        public  Vector3                        vRotate;
        private GCryptValue<float>             cvDelay;
        private GCryptValue<float>             cvSpeed;
        private GCryptValue<float>             cvAccSpeed;
        public  float                          fDelay {
            get {               
                // Freshly allocated waypoint arrays hold default structs with null wrappers, so
                // each accessor creates its wrapper on first use.
                if (cvDelay == null)  cvDelay = new GCryptValue<float>();
                return cvDelay.value;    
            }
            set {
                if (cvDelay == null)  cvDelay = new GCryptValue<float>();
                cvDelay.value = value;
            }
        }
        public  float                          fSpeed {
            get {
                if (cvSpeed == null)  cvSpeed = new GCryptValue<float>();
                return cvSpeed.value;    
            }
            set {
                if (cvSpeed == null)  cvSpeed = new GCryptValue<float>();
                cvSpeed.value = value;
            }
        }
        public  float                          fAccSpeed {
            get {
                if (cvAccSpeed == null)  cvAccSpeed = new GCryptValue<float>();
                return cvAccSpeed.value;    
            }
            set {
                if (cvAccSpeed == null)  cvAccSpeed = new GCryptValue<float>();
                cvAccSpeed.value = value;
            }
        }
    }
    public struct S_Data {
        private GCryptValue<int>               cvID;
        private GCryptValue<string>            cvName;
        private GCryptValue<int>               cvType;
        private GCryptValue<float>             cvStartDelay;
        private GCryptValue<bool>              cvDirRotate;
        public  S_WayPoint[]                   stWayPoint;
        public  int                            nID {
            get {               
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
        /// <summary>
        /// Stored as int and cast to E_TYPE on every read.
        /// </summary>
        public  E_TYPE                         eType {
            get {               
                if (cvType == null)  cvType = new GCryptValue<int>();
                return (E_TYPE)cvType.value;    
            }
            set {
                if (cvType == null)  cvType = new GCryptValue<int>();
                cvType.value = (int)value;
            }
        }
        public  float                          fStartDelay {
            get {               
                if (cvStartDelay == null)  cvStartDelay = new GCryptValue<float>();
                return cvStartDelay.value;    
            }
            set {
                if (cvStartDelay == null)  cvStartDelay = new GCryptValue<float>();
                cvStartDelay.value = value;
            }
        }
        public  bool                           IsDirRotate {
            get {               
                if (cvDirRotate == null)  cvDirRotate = new GCryptValue<bool>();
                return cvDirRotate.value;    
            }
            set {
                if (cvDirRotate == null)  cvDirRotate = new GCryptValue<bool>();
                cvDirRotate.value = value;
            }
        }
    }
}
