/*
 * Parses obstacle rows from a CSV into S_Data entries keyed by id. Each entry holds a prefab name,
 * a death type, ids of a move pattern, bullet, alert and item change, sound and effect names, and
 * floor-moving settings. OnCallback fills one entry per row through the GCSVParser column getters,
 * and GetData and hashData give access, with an empty S_Data for unknown ids. Each field sits
 * behind a GCryptValue wrapper created on first use, so default structs work without setup.
 */
using System.Collections.Generic;

public class LJCSVObstacle : GCSVParser {
    /// <summary>
    /// Entries keyed by nID; hashData hands out this same dictionary, so callers iterating it see,
    /// and can change, the live table.
    /// </summary>
    private Dictionary<int, S_Data>  m_hashData;
    /////////////////////////////////////////////////////////////
    public LJCSVObstacle() {
        m_hashData = new Dictionary<int, S_Data>();
        SetCallback( new FuncNode(OnCallback) );
    }
    /////////////////////////////////////////////////////////////
    public Dictionary<int, S_Data>  hashData {
        get { return m_hashData; }
    }
    /////////////////////////////////////////////////////////////
    ~LJCSVObstacle() {
        // The finalizer calls Release, so the table is cleared after the base parser's own release
        // when the object is collected.
        Release();
    }
    public override void Release() {
        base.Release();
        m_hashData.Clear();
    }
    /////////////////////////////////////////////////////////////
    public void OnCallback(Dictionary<string, string> hashValue) {
        // Called by the base parser once per CSV row with column names mapped to text; each field
        // is converted by the getter for its type.
        S_Data stData;        
        stData = new S_Data();
        stData.nID                          = GetItem_Int(hashValue, "id");
        stData.strName                      = GetItem_Str(hashValue, "name");
        stData.strPrefab                    = GetItem_Str(hashValue, "prefab");
        // The type column is read as int and cast to E_DEATH_TYPE without a range check, so an int
        // with no matching member is kept as it is.
        stData.eDeathType                   = (E_DEATH_TYPE)GetItem_Int(hashValue, "type");
        stData.nMovePatternID               = GetItem_Int(hashValue, "move_pattern_id");
        stData.nBulletID                    = GetItem_Int(hashValue, "bullet_id");
        stData.nAlertID                     = GetItem_Int(hashValue, "alert_id");
        // The floor_moving_* columns below are read whatever floor_moving holds.
        stData.IsFloorMoving                = GetItem_Bool(hashValue, "floor_moving");
        stData.nItemChangeID                = GetItem_Int(hashValue, "item_change_id");
        stData.strSoundIdle                 = GetItem_Str(hashValue, "sound_idle");
        stData.strSoundHit                  = GetItem_Str(hashValue, "sound_hit");
        stData.strSoundDestruction          = GetItem_Str(hashValue, "sound_destruction");
        stData.strSoundLanding              = GetItem_Str(hashValue, "sound_landing");
        stData.strEffectLanding             = GetItem_Str(hashValue, "effect_landing");
        stData.IsIgnore                     = GetItem_Bool(hashValue, "ignore");
        stData.IsFloorMovingRotate          = GetItem_Bool(hashValue, "floor_moving_rotate");
        stData.fFloorMovingInitSpeed        = GetItem_Float(hashValue, "floor_moving_init_speed");
        stData.fFloorMovingResetSpeed       = GetItem_Float(hashValue, "floor_moving_reset_speed");
        stData.fFloorMovingAccSpeed         = GetItem_Float(hashValue, "floor_moving_acc_speed");
        stData.fFloorMovingGroundSpeed      = GetItem_Float(hashValue, "floor_moving_ground_speed");
        stData.strFloorMovingAction         = GetItem_Str(hashValue, "floor_moving_action");
        stData.strFloorMovingDestroy        = GetItem_Str(hashValue, "floor_moving_destroy");

        // The struct is copied into the table; Dictionary.Add throws if an id appears twice.
        m_hashData.Add(stData.nID, stData);
    }
    /////////////////////////////////////////////////////////////
    public S_Data GetData(int nID) {
        S_Data stData;
        // A miss returns a new S_Data instead of failing, and its wrappers are created as its
        // properties are first read.
        if( m_hashData.TryGetValue(nID, out stData) ) return stData;
        return new S_Data();
    }
    ///////////////////////////////////////////////////////////////
    public enum E_DEATH_TYPE { 
        /// <summary>
        /// Numeric values match the type column; Total equals the number of members before it.
        /// </summary>
        None            =  0,
        Normal          =  1,
        window          =  2,
        Fall            =  3,
        Up              =  4,
        Obstacle_Plant_Left            =  5,
        Obstacle_Plant_Rigth              =  6,
        Total           =  7,
    }
    /// <summary>
    /// Every property follows one pattern: a private GCryptValue field holds the value and is
    /// created on first get or set, because a default struct has all such fields null. The fields
    /// are compared with null, so they are references. Copies handed out by GetData share them with
    /// the stored entry, and setting a property on such a copy changes the stored row.
    /// </summary>
    public struct S_Data {
        private GCryptValue<int>               cvID;
        private GCryptValue<string>            cvName;
        private GCryptValue<string>            cvPrefab;
        private GCryptValue<int>               cvDeathType;
        private GCryptValue<int>               cvMovePatternID;
        private GCryptValue<int>               cvBulletID;
        private GCryptValue<int>               cvAlertID;
        private GCryptValue<bool>              cvFloorMoving;
        private GCryptValue<int>               cvItemChangeID;
        private GCryptValue<string>            cvSoundIdle;
        private GCryptValue<string>            cvSoundHit;
        private GCryptValue<string>            cvSoundDestruction;
        private GCryptValue<string>            cvSoundLanding;
        private GCryptValue<string>            cvEffectLanding;
        private GCryptValue<bool>              cvIgnore;
        private GCryptValue<bool>              cvFloorMovingRotate;
        private GCryptValue<float>             cvFloorMovingInitSpeed;
        private GCryptValue<float>             cvFloorMovingResetSpeed;
        private GCryptValue<float>             cvFloorMovingAccSpeed;
        private GCryptValue<float>             cvFloorMovingGroundSpeed;
        private GCryptValue<string>            cvFloorMovingAction;
        private GCryptValue<string>            cvFloorMovingDestroy;
        public  int                            nID {
            get {               
                // Reading a property on a temporary, such as GetData(id).nID after a miss, creates
                // the wrapper only in that temporary; the next read creates another one.
                if (cvID == null)  cvID = new GCryptValue<int>();
                return cvID.value;    
            }
            set {
                // nID is also the dictionary key, and changing it on a copy does not re-key the
                // table.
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
        public  string                         strPrefab {
            get {               
                // Prefab name, taken unchanged from the prefab column; nothing here checks that it
                // is non-empty.
                if (cvPrefab == null)  cvPrefab = new GCryptValue<string>();
                return cvPrefab.value;    
            }
            set {
                if (cvPrefab == null)  cvPrefab = new GCryptValue<string>();
                cvPrefab.value = value;
            }
        }
        public  int                            nMovePatternID {
            get {               
                // The move pattern, bullet, alert and item change ids are only stored; nothing
                // here checks that matching rows exist.
                if (cvMovePatternID == null)  cvMovePatternID = new GCryptValue<int>();
                return cvMovePatternID.value;    
            }
            set {
                if (cvMovePatternID == null)  cvMovePatternID = new GCryptValue<int>();
                cvMovePatternID.value = value;
            }
        }
        public  int                            nBulletID {
            get {               
                if (cvBulletID == null)  cvBulletID = new GCryptValue<int>();
                return cvBulletID.value;    
            }
            set {
                if (cvBulletID == null)  cvBulletID = new GCryptValue<int>();
                cvBulletID.value = value;
            }
        }
        public  int                            nAlertID {
            get {               
                if (cvAlertID == null)  cvAlertID = new GCryptValue<int>();
                return cvAlertID.value;    
            }
            set {
                if (cvAlertID == null)  cvAlertID = new GCryptValue<int>();
                cvAlertID.value = value;
            }
        }
        public  bool                           IsFloorMoving {
            get {               
                // Parsed from floor_moving. The floor-moving settings further down are kept even
                // when this is false.
                if (cvFloorMoving == null)  cvFloorMoving = new GCryptValue<bool>();
                return cvFloorMoving.value;    
            }
            set {
                if (cvFloorMoving == null)  cvFloorMoving = new GCryptValue<bool>();
                cvFloorMoving.value = value;
            }
        }
        public  int                            nItemChangeID {
            get {               
                if (cvItemChangeID == null)  cvItemChangeID = new GCryptValue<int>();
                return cvItemChangeID.value;    
            }
            set {
                if (cvItemChangeID == null)  cvItemChangeID = new GCryptValue<int>();
                cvItemChangeID.value = value;
            }
        }
        /// <summary>
        /// The three sound properties below are packed onto fewer lines but follow the same
        /// create-if-null pattern as the rest.
        /// </summary>
        public  string                         strSoundIdle { get {               
                if (cvSoundIdle == null)  cvSoundIdle = new GCryptValue<string>();
                return cvSoundIdle.value;    } set {
                if (cvSoundIdle == null)  cvSoundIdle = new GCryptValue<string>();
                cvSoundIdle.value = value;
            } }
        public  string                         strSoundHit { get {               
                if (cvSoundHit == null)  cvSoundHit = new GCryptValue<string>();
                return cvSoundHit.value;    } set {
                if (cvSoundHit == null)  cvSoundHit = new GCryptValue<string>();
                cvSoundHit.value = value;
            } }
        public  string                         strSoundDestruction { get {               
                if (cvSoundDestruction == null)  cvSoundDestruction = new GCryptValue<string>();
                return cvSoundDestruction.value;    } set {
                if (cvSoundDestruction == null)  cvSoundDestruction = new GCryptValue<string>();
                cvSoundDestruction.value = value;
            } }
        public  E_DEATH_TYPE                   eDeathType {
            get {               
                // Stored in an int wrapper and cast on every read, so any int written through the
                // setter survives the round trip.
                if (cvDeathType == null)  cvDeathType = new GCryptValue<int>();
                return (E_DEATH_TYPE)cvDeathType.value;    
            }
            set {
                if (cvDeathType == null)  cvDeathType = new GCryptValue<int>();
                cvDeathType.value = (int)value;
            }
        }
        public  string                         strSoundLanding {
            get {               
                // Landing sound and effect names are kept as text from sound_landing and
                // effect_landing.
                if (cvSoundLanding == null)  cvSoundLanding = new GCryptValue<string>();
                return cvSoundLanding.value;    
            }
            set {
                if (cvSoundLanding == null)  cvSoundLanding = new GCryptValue<string>();
                cvSoundLanding.value = value;
            }
        }
        public  string                         strEffectLanding {
            get {               
                if (cvEffectLanding == null)  cvEffectLanding = new GCryptValue<string>();
                return cvEffectLanding.value;    
            }
            set {
                if (cvEffectLanding == null)  cvEffectLanding = new GCryptValue<string>();
                cvEffectLanding.value = value;
            }
        }
        public  bool                           IsIgnore {
            get {               
                // Read from the ignore column; this struct gives the flag no further meaning.
                if (cvIgnore == null)  cvIgnore = new GCryptValue<bool>();
                return cvIgnore.value;    
            }
            set {
                if (cvIgnore == null)  cvIgnore = new GCryptValue<bool>();
                cvIgnore.value = value;
            }
        }
        public  bool                           IsFloorMovingRotate {
            get {               
                // Read from floor_moving_rotate and stored independently of IsFloorMoving.
                if (cvFloorMovingRotate == null)  cvFloorMovingRotate = new GCryptValue<bool>();
                return cvFloorMovingRotate.value;    
            }
            set {
                if (cvFloorMovingRotate == null)  cvFloorMovingRotate = new GCryptValue<bool>();
                cvFloorMovingRotate.value = value;
            }
        }
        public  float                          fFloorMovingInitSpeed {
            get {               
                // The four floor-moving speeds are floats straight from their columns, with no
                // range or sign check applied here.
                if (cvFloorMovingInitSpeed == null)  cvFloorMovingInitSpeed = new GCryptValue<float>();
                return cvFloorMovingInitSpeed.value;    
            }
            set {
                if (cvFloorMovingInitSpeed == null)  cvFloorMovingInitSpeed = new GCryptValue<float>();
                cvFloorMovingInitSpeed.value = value;
            }
        }
        public  float                          fFloorMovingResetSpeed {
            get {               
                if (cvFloorMovingResetSpeed == null)  cvFloorMovingResetSpeed = new GCryptValue<float>();
                return cvFloorMovingResetSpeed.value;    
            }
            set {
                if (cvFloorMovingResetSpeed == null)  cvFloorMovingResetSpeed = new GCryptValue<float>();
                cvFloorMovingResetSpeed.value = value;
            }
        }
        public  float                          fFloorMovingAccSpeed {
            get {               
                if (cvFloorMovingAccSpeed == null)  cvFloorMovingAccSpeed = new GCryptValue<float>();
                return cvFloorMovingAccSpeed.value;    
            }
            set {
                if (cvFloorMovingAccSpeed == null)  cvFloorMovingAccSpeed = new GCryptValue<float>();
                cvFloorMovingAccSpeed.value = value;
            }
        }
        public  float                          fFloorMovingGroundSpeed {
            get {               
                if (cvFloorMovingGroundSpeed == null)  cvFloorMovingGroundSpeed = new GCryptValue<float>();
                return cvFloorMovingGroundSpeed.value;    
            }
            set {
                if (cvFloorMovingGroundSpeed == null)  cvFloorMovingGroundSpeed = new GCryptValue<float>();
                cvFloorMovingGroundSpeed.value = value;
            }
        }
        public  string                         strFloorMovingAction {
            get {               
                // Action and destroy names for floor moving, kept as text from their columns.
                if (cvFloorMovingAction == null)  cvFloorMovingAction = new GCryptValue<string>();
                return cvFloorMovingAction.value;    
            }
            set {
                if (cvFloorMovingAction == null)  cvFloorMovingAction = new GCryptValue<string>();
                cvFloorMovingAction.value = value;
            }
        }
        public  string                         strFloorMovingDestroy {
            get {               
                if (cvFloorMovingDestroy == null)  cvFloorMovingDestroy = new GCryptValue<string>();
                return cvFloorMovingDestroy.value;    
            }
            set {
                if (cvFloorMovingDestroy == null)  cvFloorMovingDestroy = new GCryptValue<string>();
                cvFloorMovingDestroy.value = value;
            }
        }
    }
}
