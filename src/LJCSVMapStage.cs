/*
 * Lays out a run's stages along one global floor numbering and manages their backgrounds. Each
 * 1-based stage index pairs a map table row with a stage table, and gets a half-open floor range
 * and a world offset that continues from the stage before it. GetData answers from stages already
 * placed; otherwise _FindStageID loads and places further stages in order until one covers the
 * floor. A background is built for a stage only when the theme changes, and is shared otherwise.
 * LoadBG switches the visible background with alpha animations, UpdateBG scrolls the live ones,
 * and Release returns them to the pool and resets every field except selThemeObjID.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJCSVMapStage {
    private LJMapBG m_mapBG;
    /// <summary>
    /// Map table rows keyed by 1-based stage index, each fetched once; a count of 1 marks the first
    /// stage while it is being placed.
    /// </summary>
    private Dictionary<int, LJCSVMap.S_Data> m_hashMap = new Dictionary<int, LJCSVMap.S_Data>();
    /// <summary>
    /// Stage layouts, where stage index i sits at position i - 1; entries are appended empty and
    /// filled when their stage is placed.
    /// </summary>
    private List<S_Data> m_listData = new List<S_Data>();
    /// <summary>
    /// -1 after Release, so the next LoadBG call always proceeds.
    /// </summary>
    private int m_nFloorID = -1;
    /// <summary>
    /// Theme of the background built most recently; a new background is built only when the chosen
    /// theme differs from it.
    /// </summary>
    private int m_nSelThemeID = -1;
    /////////////////////////////////////////////////////////////
    public int selThemeObjID { get; set; }
    /////////////////////////////////////////////////////////////
    public LJCSVMapStage() {}
    /////////////////////////////////////////////////////////////
    public void Release() {
        if( 0 < m_listData.Count ) {
            for( int i = 0; i < m_listData.Count; ++i ) {
                if( null != m_listData[i].mapBG )
                    GSingletonMono<LJMap>.Inst.pool.Remove(m_listData[i].mapBG.gameObject, GSingletonMono<LJMap>.Inst.tmCache);
            }
            m_listData.Clear();
        }
        m_hashMap.Clear();
        m_mapBG = null;
        m_nFloorID = -1;
        m_nSelThemeID = -1;
    }
    /////////////////////////////////////////////////////////////
    public void LoadBG(int nNowFloorID) {
        if( m_nFloorID == nNowFloorID ) return;
        S_Data d = GetData( nNowFloorID );
        // With more than one stage placed, entering a stage with a different background plays the
        // old background's alpha animation forward and the new one's in reverse; backgrounds of
        // later stages start at alpha 0.
        if( 1 < m_listData.Count ) {
            if( null != d.mapBG && m_mapBG != d.mapBG ) {
                m_mapBG.materialAniAlpha.PlayForward();
                m_mapBG = d.mapBG;
                m_mapBG.materialAniAlpha.PlayReverse();
            }
        }
        else m_mapBG = d.mapBG;
        m_nFloorID = nNowFloorID;
    }
    /////////////////////////////////////////////////////////////
    public void UpdateBG(Vector3 vScrollDelta) {
        // Walks stages from the newest back. Live backgrounds receive the scroll delta, inactive
        // ones are cleared from their entry, and an entry without a background found after a live
        // one ends the walk.
        bool IsFoundLive = false;
        for( int i = m_listData.Count; 0 < i; ) {
            S_Data stData = m_listData[--i];
            if( null != stData.mapBG ) {
                if( stData.mapBG.gameObject.activeSelf ) {
                    stData.mapBG.UpdateBG(vScrollDelta);
                    IsFoundLive = true;
                } else stData.mapBG = null;
            }
            else if( IsFoundLive ) break;
        }
    }
    /////////////////////////////////////////////////////////////
    public S_Data GetData(int nFloorID) {
        // Searches placed stages newest first for the half-open range nBeginID <= floor < nEndID.
        S_Data stData = null;
        for( int i = m_listData.Count; 0 < i; ) {
            if( null == (stData = m_listData[--i]) ) continue;
            if( stData.nBeginID <= nFloorID && stData.nEndID > nFloorID )
                return stData;
        }
        // On a miss, _FindStageID places more stages; its result is 1-based, hence the - 1.
        int nStageID = _FindStageID(nFloorID);
        return m_listData[nStageID - 1];
    }
    /////////////////////////////////////////////////////////////
    private int _FindStageID(int nFloorID) {
        // Walks stage indexes from 1 upward, placing each stage the first time it is needed, until
        // one covers nFloorID or a map row has no stage table. Negative floors return 1 at once.
        LJCSVMap.S_Data stData;
        int i = 1;
        if( 0 > nFloorID ) return 1;
        for( ; ; ++i ) {
            // First visit to index i: fetch the row for the current play mode, cache it, and pad
            // the list so position i - 1 exists.
            if( false == m_hashMap.TryGetValue(i, out stData) ) {
                stData = GSingleton<LJCSVManager>.Inst.map.GetData(
                    GSingletonMono<LJStageManager>.Inst.mode,
                    i
                );
                m_hashMap.Add(i, stData);
                while( m_listData.Count < i ) m_listData.Add( new S_Data() );
                m_listData[m_listData.Count - 1].stCSVMap = stData;
            }
            S_Data     stMapData        = m_listData[i - 1];
            LJCSVStage stNextStageData  = GSingleton<LJCSVManager>.Inst.GetStage(stData.nID);
            if( stNextStageData == null ) break;
            // Placement runs once per stage, guarded by csvStage still being null.
            if( null == stMapData.csvStage ) {
                if( null == stMapData.mapBG ) {
                    int nThemeID = selThemeObjID;
                    // Only the first stage picks a random theme; the int overload of Random.Range
                    // excludes its upper bound, giving 0 to nThemeCount - 1.
                    if( m_hashMap.Count == 1 ) nThemeID = UnityEngine.Random.Range(0, GSingletonMono<LJStageManager>.Inst.dataPlayMode.nThemeCount);
                    if( m_nSelThemeID != nThemeID && !string.IsNullOrEmpty(stData.strBG) ) {
                        stMapData.mapBG = LJMapBG.Create(stData.strBG, nThemeID);
                        if(1 < m_hashMap.Count) stMapData.mapBG.materialAniAlpha.alpha = 0f; // 페이드인.
                        else selThemeObjID = nThemeID;
                        m_nSelThemeID = nThemeID;
                    }
                    else stMapData.mapBG = m_mapBG;
                }

                // stage 위치 보정
                int nPrevStageID = (i - 1) - 1;
                // The previous stage lies at position i - 2; stage 1 has none and starts at the
                // origin with floor 0.
                S_Data stPrevMapData = (0 > nPrevStageID) ? null : m_listData[nPrevStageID];
                if( null == stPrevMapData ) {
                    stMapData.vPos = Vector3.zero;
                    stMapData.nBeginID = 0;
                }
                else {
                    // The stage starts one step past the previous stage's last floor, repeating
                    // its final step. Example: previous vPos (0,0,0), ground at maxID - 1 (0,10,0)
                    // and at maxID (0,12,0) give (0,14,0).
                    Vector3 vPosA = stPrevMapData.csvStage.GetData(stPrevMapData.csvStage.maxID - 1, false).listGround[0].vPos;
                    Vector3 vPosB = stPrevMapData.csvStage.GetData(stPrevMapData.csvStage.maxID, false).listGround[0].vPos;
                    stMapData.vPos = stPrevMapData.vPos + (vPosB) + (vPosB - vPosA);
                    stMapData.nBeginID = stPrevMapData.nEndID;
                }

                stMapData.csvStage = stNextStageData;
                // The stage spans nMoveFloor floors, or maxID when nMoveFloor exceeds maxID + 1.
                // With nBeginID 40 and maxID 20, nMoveFloor 30 gives nEndID 60, and nMoveFloor 15
                // gives 55.
                if( stData.nMoveFloor > stMapData.csvStage.maxID + 1 ) // 최대 flip 개수
                     stMapData.nEndID = stMapData.nBeginID + stMapData.csvStage.maxID;
                else stMapData.nEndID = stMapData.nBeginID + stData.nMoveFloor;
            }
            if( stMapData.nBeginID <= nFloorID && stMapData.nEndID > nFloorID ) break;
        }
        return i;
    }

    /// <summary>
    /// Layout of one stage: its map row, stage table, background, world offset and global floor
    /// range.
    /// </summary>
    public class S_Data {
        public LJCSVStage                 csvStage;

        public LJCSVMap.S_Data              stCSVMap;
        public LJMapBG                      mapBG;
        private GCryptValue<int>            cvBeginID;
        private GCryptValue<int>            cvEndID;
        /////////////////////////////////////////////////////////////
        public int nBeginID {
            get {                
                // The wrapper is created on first get or set, so entries made with new S_Data()
                // need no setup.
                if (cvBeginID == null)
                {
                    cvBeginID = new GCryptValue<int>();
                }
                return cvBeginID.value;    
            }
            set {
                if (cvBeginID == null)
                {
                    cvBeginID = new GCryptValue<int>();
                }
                cvBeginID.value = value;
            }
        }
        public int nEndID {
            get {                
                if (cvEndID == null)
                {
                    cvEndID = new GCryptValue<int>();
                }
                return cvEndID.value;    
            }
            set {
                if (cvEndID == null)
                {
                    cvEndID = new GCryptValue<int>();
                }
                cvEndID.value = value;
            }
        }
        public Vector3 vPos;
        /////////////////////////////////////////////////////////////
        public LJCSVStage.S_Data GetData(int nFloorID) {
            if(null == csvStage) return new LJCSVStage.S_Data();
            // Converts a global floor to the stage table's own numbering; nBeginID 40 and floor 43
            // ask for floor 3.
            int nTempFloorID = nFloorID - nBeginID;
            return csvStage.GetData(nTempFloorID, false);
        }
        public float GetGroundSpeed(int nFloorID, float fNowSpeed) {
            // Uses the same conversion as GetData; a stage not yet placed reports speed 0.
            if(null == csvStage) return 0f;
            int nTempFloorID = nFloorID - nBeginID;
            return csvStage.GetGroundSpeed(nTempFloorID, fNowSpeed);
        }
    }
}
