/*
 * Parses the map table into rows grouped first by mode and then by stage id, and tracks the
 * highest stage id seen for each mode. OnCallback, hooked up in the constructor, files each row as
 * it is read. GetData then clamps a requested stage to that highest id and picks one of the
 * stage's rows at random. Release, also run by the finalizer, clears both dictionaries after the
 * base class releases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LJCSVMap : GCSVParser
{
#region Inner class

	public struct S_Data
	{
		GCryptValue<int>			    cvID;

        GCryptValue<int>			    cvStageID;
        GCryptValue<string>             cvBG;
		GCryptValue<int>			    cvMoveFloor;
		GCryptValue<int>				cvMode;

		public int					    nID{			                set{if(cvID==null){cvID=new GCryptValue<int>();}			        cvID.value = value;
																														    }
														                get{if(cvID==null){cvID=new GCryptValue<int>();}			        return cvID.value;}}
        public int					    nStageID{		                set{if(cvStageID==null){cvStageID=new GCryptValue<int>();}	        cvStageID.value = value;
                                                                                                                                        }
                                                                        get{if(cvStageID==null){cvStageID=new GCryptValue<int>();}	        return cvStageID.value;}}
        public string				    strBG{			                set{if(cvBG==null){cvBG=new GCryptValue<string>();}	                cvBG.value = value;
                                                                                                                                        }
                                                                        get{if(cvBG==null){cvBG=new GCryptValue<string>();}	                return cvBG.value;}}
        public int					    nMoveFloor{		                set{if(cvMoveFloor==null){cvMoveFloor=new GCryptValue<int>();}	    cvMoveFloor.value = value;
																														    }
														                get{if(cvMoveFloor==null){cvMoveFloor=new GCryptValue<int>();}	    return cvMoveFloor.value;}}
		public int					    nMode{		                set{if(cvMode==null){cvMode=new GCryptValue<int>();}	            cvMode.value = value;
																														    }
																    get{if(cvMode==null){cvMode=new GCryptValue<int>();}	            return cvMode.value;}}
	};

#endregion

    /// <summary>
    /// Mode, then stage id, then every row for that stage. A list is created only when a row is
    /// added to it, so no stored list is empty.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<S_Data>>> m_hashData;
	/// <summary>
	/// Highest stage id per mode, starting from 0, so negative stage ids never lower it.
	/// </summary>
	private Dictionary<int, int> m_hashLastStageID;

	/////////////////////////////////////////////////////////////////////////

	public Dictionary<int, Dictionary<int, List<S_Data>>>   hashData {  get { return m_hashData;}   } 

    public LJCSVMap()
	{
		m_hashData = new Dictionary<int, Dictionary<int, List<S_Data>>>();
        m_hashLastStageID = new Dictionary<int, int>();

		SetCallback(new FuncNode(OnCallback));
    }

	~LJCSVMap()
	{
		Release();
    }

    public override void Release()
    {
		base.Release();

		m_hashData.Clear();
		m_hashLastStageID.Clear();
	}

	public void OnCallback(Dictionary<string, string> hashValue)
	{
        S_Data data = new S_Data();

		data.nID					            = GetItem_Int(hashValue, "id");
        data.nStageID		                    = GetItem_Int(hashValue, "stage_id");
        data.strBG					            = GetItem_Str(hashValue, "bg");
        data.nMoveFloor				            = GetItem_Int(hashValue, "move_floor");
        data.nMode				                = GetItem_Int(hashValue, "mode");

        // Creates the mode's stage dictionary and the stage's list the first time each is seen, so
        // rows may arrive in any order and several rows can share a mode and stage.
        Dictionary<int, List<S_Data>> _hashStageIDData = null;
        if (!m_hashData.TryGetValue(data.nMode, out _hashStageIDData))
        {
            _hashStageIDData = new Dictionary<int, List<S_Data>>();
            m_hashData.Add(data.nMode, _hashStageIDData);
        }

        List<S_Data> _dataList = null;
        if(!_hashStageIDData.TryGetValue(data.nStageID, out _dataList))
        {
            _dataList = new List<S_Data>();
            _hashStageIDData.Add(data.nStageID, _dataList);
        }
        _dataList.Add(data);

        if (!m_hashLastStageID.ContainsKey(data.nMode))
            m_hashLastStageID.Add(data.nMode, 0);

        // Example: stage ids 3, 7 and 5 for mode 1 leave 7 stored for mode 1.
        m_hashLastStageID[data.nMode] = Mathf.Max(m_hashLastStageID[data.nMode], data.nStageID);
    }

    /// <summary>
    /// The last stage id is read through the indexer, so a mode with no rows throws
    /// KeyNotFoundException before anything else runs.
    /// </summary>
    public S_Data GetData(int nMode, int nStageID)
	{
        // Example: with a last stage of 7, a request for 10 becomes 7. If stage ids have gaps, a
        // requested id with no list falls through to the empty result.
        nStageID = Mathf.Min(nStageID, m_hashLastStageID[nMode]);

        List<S_Data> _dataList = null;
        Dictionary<int, List<S_Data>> _hashStageIDData = null;
        if (m_hashData.TryGetValue(nMode, out _hashStageIDData) && _hashStageIDData.TryGetValue(nStageID, out _dataList))
        {
            // Unity's int Random.Range excludes the upper bound, so index runs from 0 to Count -
            // 1; with several rows for one stage, each call may return a different row.
            int index = UnityEngine.Random.Range(0, _dataList.Count);
            return _dataList[index];
        }

		return new S_Data();
    }
}
