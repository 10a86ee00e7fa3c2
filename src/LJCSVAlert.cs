/*
 * Loads alert definitions from a CSV table into a dictionary keyed by id. OnCallback is registered
 * as the parser callback in the constructor and turns one row into an S_Data with a name, prefab,
 * delay, duration, position, rotation, placement type and sound. GetData looks an alert up by id.
 * Text and numeric fields sit in GCryptValue wrappers, while position and rotation are plain
 * Vector3 fields.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJCSVAlert : GCSVParser
{
    /// <summary>
    /// Placement of an alert, taken from the screen_pos column: 0 is World, 1 is Screen and 2 is
    /// Screen_XWorld.
    /// </summary>
    public enum E_TYPE
    {
        World = 0,
        Screen,
        Screen_XWorld,

        Total
    }

    //Struct
    //-------------------------------------------------------------------------------------------------------------------------------
    public struct S_Data
    {
        /// <summary>
        /// Wrapped fields are reached only through their properties, which create the wrapper on
        /// first get or set.
        /// </summary>
        private GCryptValue<int>        cvID;
        private GCryptValue<string>     cvName;
        private GCryptValue<string>     cvPrefab;
        private GCryptValue<float>      cvDelay;
        private GCryptValue<float>      cvDuration;
        /// <summary>
        /// Position and rotation are plain vectors filled one axis at a time in OnCallback.
        /// </summary>
        public Vector3                  vPos;
        public Vector3                  vRot;
        private GCryptValue<int>        cvType;
        private GCryptValue<string>     cvSound;

        public int nID
        {
            get { if(  null == cvID ) cvID = new GCryptValue<int>();  return cvID.value;  }
            set { if(  null == cvID ) cvID = new GCryptValue<int>();  cvID.value = value; }
        }

        public string strName
        {
            get { if(  null == cvName ) cvName = new GCryptValue<string>();  return cvName.value;  }
            set { if(  null == cvName ) cvName = new GCryptValue<string>();  cvName.value = value; }
        }

        public string strPrefab
        {
            get { if(  null == cvPrefab ) cvPrefab = new GCryptValue<string>();  return cvPrefab.value;  }
            set { if(  null == cvPrefab ) cvPrefab = new GCryptValue<string>();  cvPrefab.value = value; }
        }

        public float fDelay
        {
            get { if(  null == cvDelay ) cvDelay = new GCryptValue<float>();  return cvDelay.value;  }
            set { if(  null == cvDelay ) cvDelay = new GCryptValue<float>();  cvDelay.value = value; }
        }

        public float fDuration
        {
            get { if(  null == cvDuration ) cvDuration = new GCryptValue<float>();  return cvDuration.value;  }
            set { if(  null == cvDuration ) cvDuration = new GCryptValue<float>();  cvDuration.value = value; }
        }

        /// <summary>
        /// Stored as an int and cast back to E_TYPE on read.
        /// </summary>
        public E_TYPE eType
        {
            get { if(  null == cvType ) cvType = new GCryptValue<int>();  return (E_TYPE)cvType.value;  }
            set { if(  null == cvType ) cvType = new GCryptValue<int>();  cvType.value = (int)value;    }
        }

        public string strSound
        {
            get { if(  null == cvSound ) cvSound = new GCryptValue<string>();  return cvSound.value;  }
            set { if(  null == cvSound ) cvSound = new GCryptValue<string>();  cvSound.value = value; }
        }
        
    };

    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------
    Dictionary<int, S_Data> m_hashData = null;

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public LJCSVAlert()
    {
        // Rows keyed by id; filled by OnCallback and emptied by Release.
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback( new FuncNode( OnCallback ) );
	}
	
    //-------------------------------------------------------------------------------------------------------------------------------
    ~LJCSVAlert()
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

		sqData.nID          = GetItem_Int   ( hashValue, "id" );
		sqData.strName      = GetItem_Str   ( hashValue, "name" );
		sqData.strPrefab    = GetItem_Str   ( hashValue, "prefab" );
		sqData.fDelay       = GetItem_Float ( hashValue, "delay" );
		sqData.fDuration    = GetItem_Float ( hashValue, "duration" );
		// Each vector is built from three columns, posx, posy and posz for position and rotx, roty
		// and rotz for rotation.
		sqData.vPos.x       = GetItem_Float ( hashValue, "posx" );
		sqData.vPos.y       = GetItem_Float ( hashValue, "posy" );
		sqData.vPos.z       = GetItem_Float ( hashValue, "posz" );
		sqData.vRot.x       = GetItem_Float ( hashValue, "rotx" );
		sqData.vRot.y       = GetItem_Float ( hashValue, "roty" );
		sqData.vRot.z       = GetItem_Float ( hashValue, "rotz" );
		// screen_pos is parsed as a float and truncated to int before the cast, so 1.0 and 1.9
		// both give Screen and 2.5 gives Screen_XWorld.
		sqData.eType        = (E_TYPE)(int)GetItem_Float( hashValue, "screen_pos" );
		sqData.strSound     = GetItem_Str   ( hashValue, "sound" );
        
        // Dictionary.Add throws when a second row has an id already present, so ids must be unique
        // in the table.
        m_hashData.Add( sqData.nID, sqData );
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public S_Data GetData( int nID )
    {
        // An unknown id yields a default S_Data rather than an error. S_Data is a struct, so the
        // result is never null, and a missing id shows only through the values its properties read
        // back.
        S_Data sqData;

        if( m_hashData.TryGetValue( nID, out sqData ) )
        {
            return sqData;
        }

        return new S_Data();
    }
}

//=====================================================================================================================================
