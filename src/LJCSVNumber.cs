/*
 * Reads rows holding an id, a data string and a position into a table keyed by id, and returns an
 * empty S_Data for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class LJCSVNumber : GCSVParser {
    private Dictionary<int, S_Data>  m_hashData;
    /////////////////////////////////////////////////////////////
    public LJCSVNumber() {
        m_hashData = new Dictionary<int, S_Data>();
        SetCallback( new FuncNode(OnCallback) );
    }
    /////////////////////////////////////////////////////////////
    ~LJCSVNumber() {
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
        // The id serves only as the key and is not kept in S_Data; a repeated id makes
        // Dictionary.Add throw.
        int nID = GetItem_Int(hashValue,        "id"                        );
        stData.strData                      = GetItem_Str(hashValue,        "data"                      );
        stData.vPos.x                       = GetItem_Float(hashValue,        "x"                         );
        stData.vPos.y                       = GetItem_Float(hashValue,        "y"                         );
        stData.vPos.z                       = GetItem_Float(hashValue,        "z"                         );

        m_hashData.Add(nID, stData);
    }
    /////////////////////////////////////////////////////////////
    public S_Data GetData( int nID ) {
        S_Data stData;
        if( m_hashData.TryGetValue(nID, out stData) ) return stData;
        // On a miss vPos is zero and strData comes from a newly created wrapper.
        return new S_Data();
    }
    /////////////////////////////////////////////////////////////
    public struct S_Data {
        /// <summary>
        /// vPos is a plain field, while strData goes through this wrapper, which is created on
        /// first access.
        /// </summary>
        private GCryptValue<string>            cvData;
        public  Vector3                        vPos;
        public  string                         strData {
            get {               
                if (cvData == null)  cvData = new GCryptValue<string>();
                return cvData.value;    
            }
            set {
                if (cvData == null)  cvData = new GCryptValue<string>();
                cvData.value = value;
            }
        }
    }
}
