/*
 * Loads bullet definitions from a CSV table into a dictionary keyed by id. OnCallback is
 * registered as the parser callback in the constructor and builds an S_Data per row. Each row
 * holds a name, prefab, speed, delay, travel distance, rotation, a direction-rotation flag and
 * four sound names. GetData fetches one definition by id, and hashData exposes the whole table.
 * Scalar and string fields sit behind GCryptValue wrappers, while the rotation is a plain Vector3.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJCSVBullet : GCSVParser
{
    //Struct
    //-------------------------------------------------------------------------------------------------------------------------------
    public struct S_Data
    {
        /// <summary>
        /// In a default struct every wrapper starts null and is created by its property on the
        /// first get or set.
        /// </summary>
        private GCryptValue<int>                cvID;
        private GCryptValue<string>             cvName;
        private GCryptValue<string>             cvPrefab;
        private GCryptValue<float>              cvSpeed;
        private GCryptValue<float>              cvDelay;
        private GCryptValue<float>              cvDistance;
        /// <summary>
        /// A plain vector filled axis by axis from the rotx, roty and rotz columns.
        /// </summary>
        public Vector3                          vRotate;
        /// <summary>
        /// The death type uses LJCSVObstacle's enum but is kept here as its int value.
        /// </summary>
        private GCryptValue<int>                cvDeathType;
        private GCryptValue<bool>               cvDirRotate;
        private GCryptValue<string>             cvSoundShoot;
        private GCryptValue<string>             cvSoundIdle;
        private GCryptValue<string>             cvSoundHit;
        private GCryptValue<string>             cvSoundDestruction;

        public int nID
        {
            get { if(  null == cvID ) cvID = new GCryptValue<int>();  return cvID.value;  }
            set { if(  null == cvID ) cvID = new GCryptValue<int>();  cvID.value = value; }
        }

        /// <summary>
        /// Casts the stored int back to LJCSVObstacle.E_DEATH_TYPE on read and stores the enum's
        /// int on write.
        /// </summary>
        public LJCSVObstacle.E_DEATH_TYPE eDeathType
        {
            get { if(  null == cvDeathType ) cvDeathType = new GCryptValue<int>();  return (LJCSVObstacle.E_DEATH_TYPE)cvDeathType.value;  }
            set { if(  null == cvDeathType ) cvDeathType = new GCryptValue<int>();  cvDeathType.value = (int)value;                        }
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

        /// <summary>
        /// Speed, delay and distance come from the speed, delay and distance columns as floats.
        /// </summary>
        public float fSpeed
        {
            get { if(  null == cvSpeed ) cvSpeed = new GCryptValue<float>();  return cvSpeed.value;  }
            set { if(  null == cvSpeed ) cvSpeed = new GCryptValue<float>();  cvSpeed.value = value; }
        }

        public float fDelay
        {
            get { if(  null == cvDelay ) cvDelay = new GCryptValue<float>();  return cvDelay.value;  }
            set { if(  null == cvDelay ) cvDelay = new GCryptValue<float>();  cvDelay.value = value; }
        }

        public float fDistance
        {
            get { if(  null == cvDistance ) cvDistance = new GCryptValue<float>();  return cvDistance.value;  }
            set { if(  null == cvDistance ) cvDistance = new GCryptValue<float>();  cvDistance.value = value; }
        }

        /// <summary>
        /// Read from the dir_rotate column through GetItem_Bool.
        /// </summary>
        public bool IsDirRotate
        {
            get { if(  null == cvDirRotate ) cvDirRotate = new GCryptValue<bool>();  return cvDirRotate.value;  }
            set { if(  null == cvDirRotate ) cvDirRotate = new GCryptValue<bool>();  cvDirRotate.value = value; }
        }

        /// <summary>
        /// Each of the four sound properties comes from its own column: sound_shoot, sound_idle,
        /// sound_hit and sound_destruction.
        /// </summary>
        public string strSoundShoot
        {
            get { if(  null == cvSoundShoot ) cvSoundShoot = new GCryptValue<string>();  return cvSoundShoot.value;  }
            set { if(  null == cvSoundShoot ) cvSoundShoot = new GCryptValue<string>();  cvSoundShoot.value = value; }
        }

        public string strSoundIdle
        {
            get { if(  null == cvSoundIdle ) cvSoundIdle = new GCryptValue<string>();  return cvSoundIdle.value;  }
            set { if(  null == cvSoundIdle ) cvSoundIdle = new GCryptValue<string>();  cvSoundIdle.value = value; }
        }

        public string strSoundHit
        {
            get { if(  null == cvSoundHit ) cvSoundHit = new GCryptValue<string>();  return cvSoundHit.value;  }
            set { if(  null == cvSoundHit ) cvSoundHit = new GCryptValue<string>();  cvSoundHit.value = value; }
        }

        public string strSoundDestruction
        {
            get { if(  null == cvSoundDestruction ) cvSoundDestruction = new GCryptValue<string>();  return cvSoundDestruction.value;  }
            set { if(  null == cvSoundDestruction ) cvSoundDestruction = new GCryptValue<string>();  cvSoundDestruction.value = value; }
        }
        
    };

    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------
    Dictionary<int, S_Data> m_hashData = null;

    //Member Var : Get / Set
    //-------------------------------------------------------------------------------------------------------------------------------
    public Dictionary<int, S_Data> hashData
    {
        // Returns the dictionary itself rather than a copy, so callers see later rows and the
        // clear done by Release.
        get { return m_hashData; }
    }

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public LJCSVBullet()
    {
        // The dictionary is created before the callback is registered, so rows passed to
        // OnCallback always have a table to go into.
        m_hashData = new Dictionary<int, S_Data>();

        SetCallback( new FuncNode( OnCallback ) );
	}
	
    //-------------------------------------------------------------------------------------------------------------------------------
    ~LJCSVBullet()
    {
        // The finalizer also runs Release, clearing the table when the object is collected.
        Release();
    }
	
    //-------------------------------------------------------------------------------------------------------------------------------
    public override void Release()
    {
        base.Release();

        // Clears the bullet rows after the base class releases its own state.
        m_hashData.Clear();
    }

    //Member Function : Callback
    //-------------------------------------------------------------------------------------------------------------------------------
    public void OnCallback( Dictionary<string, string> hashValue )
    {
        // Builds a fresh struct per row, so no wrapper is shared with an earlier row.
        S_Data sqData;
        sqData = new S_Data();

		// Columns map one to one onto properties, and the id also becomes the dictionary key
		// below.
		sqData.nID = GetItem_Int( hashValue, "id" );		
		sqData.strName = GetItem_Str( hashValue, "name" );
		sqData.strPrefab = GetItem_Str( hashValue, "prefab" );				
		sqData.fSpeed = GetItem_Float( hashValue, "speed" );
		sqData.fDelay = GetItem_Float( hashValue, "delay" );		
		sqData.fDistance = GetItem_Float( hashValue, "distance" );
		// Rotation is assembled one axis at a time from rotx, roty and rotz.
		sqData.vRotate.x = GetItem_Float( hashValue, "rotx" );
		sqData.vRotate.y = GetItem_Float( hashValue, "roty" );
		sqData.vRotate.z = GetItem_Float( hashValue, "rotz" );				
        sqData.IsDirRotate = GetItem_Bool( hashValue, "dir_rotate" );		
		
        // Sound names are copied as strings from their columns without further processing.
        sqData.strSoundShoot = GetItem_Str( hashValue, "sound_shoot" );
        sqData.strSoundIdle = GetItem_Str( hashValue, "sound_idle" );
        sqData.strSoundHit = GetItem_Str( hashValue, "sound_hit" );
        sqData.strSoundDestruction = GetItem_Str( hashValue, "sound_destruction" );
		
        // Dictionary.Add throws when a second row has an id already present, so ids must be unique
        // in the table.
        m_hashData.Add( sqData.nID, sqData );
    }   
    
    //-------------------------------------------------------------------------------------------------------------------------------
    public S_Data GetData( int nID )
    {
        // An unknown id yields a default S_Data rather than an error. Being a struct it is never
        // null, and its properties create fresh wrappers when read.
        S_Data sqData;

        if( m_hashData.TryGetValue( nID, out sqData ) )
        {
            return sqData;
        }

        return new S_Data();
    }    
}
//=====================================================================================================================================
