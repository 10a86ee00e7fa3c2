/*
 * Loads achievement rows from a CSV table and groups them by achievement type. OnCallback is
 * registered as the parser callback in the constructor and takes one row as a column-to-value map.
 * It turns that row into an S_Data whose values sit in GCryptValue wrappers and appends it to the
 * list for its type in hashData. Release, called explicitly or from the finalizer, empties the
 * table after the base class releases its own state.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJCSVAchievements : GCSVParser
{
    /// <summary>
    /// Numbering starts at 1, so a type column of 1 is MaxFloor, 2 is Coin_InGame and 3 is Play;
    /// Total is 4.
    /// </summary>
    public enum E_TYPE
    {
        MaxFloor = 1,
        Coin_InGame,
        Play,

        Total
    }

    //Struct
    //-------------------------------------------------------------------------------------------------------------------------------
    public struct S_Data
    {
        /// <summary>
        /// Each value is held in a GCryptValue wrapper and reached only through the property below
        /// it, which creates the wrapper on first get or set; a default S_Data starts with no
        /// wrappers.
        /// </summary>
        private GCryptValue<int>        cvID;
        private GCryptValue<int>        cvType;
        private GCryptValue<string>     cvGlobalID;
        private GCryptValue<int>        cvValue;

        public int nID
        {
            get { if(  null == cvID ) cvID = new GCryptValue<int>();  return cvID.value;  }
            set { if(  null == cvID ) cvID = new GCryptValue<int>();  cvID.value = value; }
        }

        public E_TYPE eType
        {
            // The type is stored as its int value and cast back to E_TYPE on read.
            get { if(  null == cvType ) cvType = new GCryptValue<int>();  return (E_TYPE)cvType.value;  }
            set { if(  null == cvType ) cvType = new GCryptValue<int>();  cvType.value = (int)value;    }
        }

        public string strGlobalID
        {
            get { if(  null == cvGlobalID ) cvGlobalID = new GCryptValue<string>();  return cvGlobalID.value;  }
            set { if(  null == cvGlobalID ) cvGlobalID = new GCryptValue<string>();  cvGlobalID.value = value; }
        }

        public int nValue
        {
            get { if(  null == cvValue ) cvValue = new GCryptValue<int>();  return cvValue.value;  }
            set { if(  null == cvValue ) cvValue = new GCryptValue<int>();  cvValue.value = value; }
        }
        
    };

    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------
    Dictionary<E_TYPE, List<S_Data>> m_hashData = null;

    //Member Var : Get / Set
    //-------------------------------------------------------------------------------------------------------------------------------
    public Dictionary<E_TYPE, List<S_Data>> hashData
    {
        // Returns the dictionary itself rather than a copy, so callers see rows added later and
        // the clear done by Release.
        get { return m_hashData; }
    }

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public LJCSVAchievements()
    {
        m_hashData = new Dictionary<E_TYPE, List<S_Data>>();

        // The dictionary is created before the callback is registered, so every row handed to
        // OnCallback has a table to go into.
        SetCallback( new FuncNode( OnCallback ) );
	}
	
    //-------------------------------------------------------------------------------------------------------------------------------
    ~LJCSVAchievements()
    {
        // The finalizer also runs Release, clearing the table when the object is collected.
        Release();
    }
	
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void Release()
    {
        base.Release();

        m_hashData.Clear();
    }

    //Member Function : Callback
    //-------------------------------------------------------------------------------------------------------------------------------
    public void OnCallback( Dictionary<string, string> hashValue )
    {
        S_Data sqData;
        sqData = new S_Data();

		// Each column maps to one property: id, type, global_id and value.
		sqData.nID          = GetItem_Int( hashValue, "id" );
		sqData.eType        = (E_TYPE)GetItem_Int( hashValue, "type" );
		sqData.strGlobalID  = GetItem_Str( hashValue, "global_id" );
        sqData.nValue       = GetItem_Int( hashValue, "value" );

        List<S_Data> listCur = null;

        // The first row of a type creates its list and later rows of that type are appended in
        // arrival order; two MaxFloor rows with ids 1 then 2 end up as one list holding 1 and 2.
        if( false == m_hashData.TryGetValue( sqData.eType, out listCur ) )
        {
            listCur = new List<S_Data>();

            m_hashData.Add( sqData.eType, listCur );
        }

        listCur.Add( sqData );
    }
}

//=====================================================================================================================================
