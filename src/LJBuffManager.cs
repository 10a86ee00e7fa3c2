/*
 * Keeps the timed buffs as components, each on its own child GameObject under this singleton, with
 * at most one non-ended buff per upgrade type among those added through Add. Add either refreshes
 * the live buff of a type or creates one through _CreateBuff, then fills in its type, timing and
 * value, records it and calls its OnStart. GetBuff, HasBuff, GetBuffType and GetBuffValue search
 * the list from its newest end, skipping ended buffs and pruning destroyed ones. Remove, RemoveAll
 * and Release destroy buff GameObjects and drop them from the list.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================================================================
public class LJBuffManager : GSingletonMono<LJBuffManager>
{
    /// <summary>
    /// Callback type Add uses to hand a newly created buff to its caller; it is not invoked when
    /// Add only refreshes an existing buff or declines to create one.
    /// </summary>
    public delegate void funcUI(LJBuff buff);

    //Member Var
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Var : Var
    //-------------------------------------------------------------------------------------------------------------------------------
    private List<LJBuff> m_listData = new List<LJBuff>();
    private funcUI m_hashCallBack = null;
    /// <summary>
    /// Lazily cached transform of this manager; every buff GameObject made by _CreateBuff is
    /// parented under it.
    /// </summary>
    private Transform m_tmCache = null;

    //Member Var : Get / Set
    //-------------------------------------------------------------------------------------------------------------------------------
    public Transform tmCache
    {
        get
        {
            if( null == m_tmCache )
            {
                m_tmCache = transform;
            }

            return m_tmCache;
        }
    }

    //Member Function
    //-------------------------------------------------------------------------------------------------------------------------------
    //Member Function : Base
    //-------------------------------------------------------------------------------------------------------------------------------
    public void Release()
    {
        // Walks backwards and destroys each buff's GameObject before clearing, so no buff object
        // outlives the list. Each is turned off at once (ending it while the character is still
        // there), since Destroy waits for the frame's end.
        if( 0 < m_listData.Count )
        {
            int nMaxCount = m_listData.Count;

            // Counting down with a pre-decrement visits every index from the last to 0; with 3
            // buffs the loop reads indices 2, 1, then 0.
            while( 0 < nMaxCount )
            {
                LJBuff sqCur = m_listData[ --nMaxCount ];

                if( null != sqCur )
                {
                    sqCur.gameObject.SetActive( false );
                    Destroy( sqCur.gameObject );
                }
            }

            // The list is cleared once after the loop rather than shrunk inside it, so the indices
            // read during the walk stay valid.
            m_listData.Clear();
        }
    }

    //Member Function : Function
    //-------------------------------------------------------------------------------------------------------------------------------
    public void Add( LJCSVUpgrade.E_TYPE eType, float fDuration, funcUI callBack = null )
    {
        // The short form passes a value of 0, so GetBuffValue on such a buff returns 0, not its
        // fallback of 1, while the buff is live.
        Add( eType, fDuration, 0f, callBack );
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public void Add( LJCSVUpgrade.E_TYPE eType, float fDuration, float fValue, funcUI callBack )
    {
        // GetBuff ignores ended buffs, so a type whose previous buff has ended gets a brand new
        // buff below instead of a refresh.
        LJBuff buff = GetBuff( eType );

        if( null != buff )
        {
            // An infinite buff is left exactly as it is; a timed one takes the new value and is
            // passed to Reset with the new duration. Either way the method returns here, so no new
            // buff is made and the callback is skipped.
            if( false == buff.infinity )
            {
                buff.value    = fValue;
                buff.Reset( fDuration );
            }

            return;
        }

        switch( eType )
        {
        case LJCSVUpgrade.E_TYPE.Giant:
            {
                // Giant and ChangeItem exclude each other: starting Giant removes a ChangeItem
                // buff first, and ChangeItem below is refused while a live Giant exists.
                Remove( LJCSVUpgrade.E_TYPE.ChangeItem );

                buff = _CreateBuff<LJBuffGiant>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.Magnet:
            {
                buff = _CreateBuff<LJBuffMagnet>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.Shadow:
            {
                buff = _CreateBuff<LJBuffShadow>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.Shield:
            {
                buff = _CreateBuff<LJBuffShield>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.Unbeatable:
            {
                buff = _CreateBuff<LJBuffUnbeatable>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.MoveSpeed:
            {
                buff = _CreateBuff<LJBuffMoveSpeed>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.ChangeItem:
            {
                if( true == HasBuff( LJCSVUpgrade.E_TYPE.Giant ) )
                {
                    // Nothing is created and the callback is not called.
                    return;
                }

                buff = _CreateBuff<LJBuffChangeItem>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.Spring:
            {
                buff = _CreateBuff<LJBuffSpring>();
            }
            break;

        case LJCSVUpgrade.E_TYPE.MapScroll:
            {
                buff = _CreateBuff<LJBuffMapScroll>();
            }
            break;

        // Types without a case here, such as Total, create nothing and return.
        default:
            {
                return;
            }
        }

        // These fields are set before OnStart because subclasses read them there;
        // LJBuffUnbeatable.OnStart copies leftTime to the character, which at this point equals
        // the full duration.
        buff.type       = eType;
        buff.duration   = fDuration;
        buff.leftTime   = fDuration;
        buff.value      = fValue;

        // Recording the buff before OnStart means a GetBuff or HasBuff made during OnStart already
        // finds it.
        m_listData.Add( buff );

        buff.OnStart();

        if( null != callBack )
        {
            callBack( buff );
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public void RemoveAll()
    {
        if( 0 < m_listData.Count )
        {
            int nMaxCount = m_listData.Count;

            while( 0 < nMaxCount )
            {
                LJBuff sqCur = m_listData[ --nMaxCount ];

                if( null != sqCur )
                {
                    // Unlike Release this does not deactivate objects first; Destroy takes effect
                    // at the end of the frame, so these buffs stay active until then.
                    Destroy( sqCur.gameObject );
                }
            }

            m_listData.Clear();
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public void Remove( LJCSVUpgrade.E_TYPE eType )
    {
        // Removes only the newest entry of the given type, ended or not, then stops; null entries
        // met before it are pruned on the way, and nothing else happens if no entry matches.
        int nMaxCount = m_listData.Count;

        while( 0 < nMaxCount )
        {
            LJBuff buff = m_listData[ --nMaxCount ];

            if( null == buff )
            {
                // Removing at the current index is harmless while walking backwards, since only
                // already visited, higher indices shift down.
                m_listData.RemoveAt( nMaxCount );

                continue;
            }

            if( buff.type != eType )
            {
                continue;
            }

            Destroy( buff.gameObject );

            m_listData.RemoveAt( nMaxCount );

            return;
        }
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public LJBuff GetBuff( LJCSVUpgrade.E_TYPE eType )
    {
        int nMaxCount = m_listData.Count;

        while( 0 < nMaxCount )
        {
            LJBuff buff = m_listData[ --nMaxCount ];

            if( null == buff )
            {
                m_listData.RemoveAt( nMaxCount );

                continue;
            }

            // Ended buffs remain in the list until something removes them, so they are skipped
            // rather than returned.
            if( true == buff.end )
            {
                continue;
            }

            if( m_listData[nMaxCount].type != eType )
            {
                continue;
            }

            return m_listData[ nMaxCount ];            
        }

        return null;
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public bool HasBuff( LJCSVUpgrade.E_TYPE eType )
    {
        if( null != GetBuff( eType ) )
        {
            return true;
        }

        return false;
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public LJCSVUpgrade.E_TYPE GetBuffType()
    {
        // Reports which of the two model-changing buffs, Shield or Shadow, is the newest live one,
        // with Total standing for neither. For [Shield (ended), Magnet, Shadow] it returns Shadow;
        // for [Shield (ended), Magnet] it returns Total.
        int nMaxCount = m_listData.Count;

        while( 0 < nMaxCount )
        {
            LJBuff buff = m_listData[ --nMaxCount ];

            if( null == buff )
            {
                m_listData.RemoveAt( nMaxCount );

                continue;
            }

            if( true == buff.end )
            {
                continue;
            }

            if( m_listData[nMaxCount].type != LJCSVUpgrade.E_TYPE.Shield &&
                m_listData[nMaxCount].type != LJCSVUpgrade.E_TYPE.Shadow )
            {
                continue;
            }

            return m_listData[ nMaxCount ].type;
        }

        return LJCSVUpgrade.E_TYPE.Total;
    }

    //-------------------------------------------------------------------------------------------------------------------------------
    public float GetBuffValue( LJCSVUpgrade.E_TYPE eType )
    {
        // Falls back to 1 when no live buff of the type exists; a MoveSpeed added with value 1.5
        // reads 1.5 while it is live and 1 after it ends.
        LJBuff buff = GetBuff( eType );

        if( null != buff )
        {
            if( false == buff.end )
            {
                return buff.value;
            }
        }

        return 1f;
    }

    //Member Function : Get / Set
    //-------------------------------------------------------------------------------------------------------------------------------
    private T _CreateBuff<T>() where T : LJBuff
    {
        // Each buff gets its own GameObject named after its class, parented under this manager
        // with an identity local transform, so destroying that object removes the buff component
        // with it.
        GameObject sqBuff = new GameObject( typeof( T ).ToString() );
        Transform tmCur   = sqBuff.transform;

        tmCur.parent        = tmCache;
        tmCur.localPosition = Vector3.zero;
        tmCur.localRotation = Quaternion.identity;
        tmCur.localScale    = Vector3.one;

        return sqBuff.AddComponent<T>();
    }
}

//=====================================================================================================================================
