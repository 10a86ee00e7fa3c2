/////////////////////////////////////////////////////////////////////////////
// Unity 은 변화되는 메모리 주소로 이전 값들을 스캔 하여 값들을 얻어 변조하려는
// 프로그램을 방지하기 위하여 값을 암호화 하여 메모리 값을 수정해두고 필요한 시점에서
// 값을 복원 하여 사용함.  
/////////////////////////////////////////////////////////////////////////////

using System;


using UnityEngine;

//////////////////////////////////////////////////////////////////////////////
public class GCryptValue<T>
{
    /// <summary>
    /// Per-type implementation chosen by _Init from T; the wrapper holds no value itself and
    /// forwards every read and write to it.
    /// </summary>
    private GICryptValue<T>   m_ICryptValue ;

    public GCryptValue()
    {
        // _Init must run before set because the field is null until then; for T = string,
        // default(T) is null, which GCryptValueString stores as empty, so value reads back as
        // string.Empty.
        _Init() ;
        m_ICryptValue.set(default(T)) ;
    }

    public GCryptValue(T _value)
    {
        _Init() ;
        m_ICryptValue.set(_value) ;        
    }

    //////////////////////////////////////////////////////////////////////////
    public T value
    {
        // Each read goes through the implementation's get, which calls set again with a newly
        // drawn key, so reading also changes the stored bytes.
        get { return m_ICryptValue.get() ; }
        set { m_ICryptValue.set(value) ; }
    }

    //////////////////////////////////////////////////////////////////////////
    private void _Init()
    {
        // Exact type match only: for any T outside these ten types, including enums or nullable
        // forms, no branch matches, the field stays null, and the constructor's set call throws
        // NullReferenceException.
        if( typeof(T) == typeof(bool) )
        {
            m_ICryptValue = new GCryptValueBool() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(Int16) )
        {
            m_ICryptValue = new GCryptValueInt16() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(Int32) )
        {
            m_ICryptValue = new GCryptValueInt32() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(Int64) )
        {
            m_ICryptValue = new GCryptValueInt64() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(UInt16) )
        {
            m_ICryptValue = new GCryptValueUInt16() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(UInt32) )
        {
            m_ICryptValue = new GCryptValueUInt32() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(UInt64) )
        {
            m_ICryptValue = new GCryptValueUInt64() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(float) )
        {
            m_ICryptValue = new GCryptValueFloat() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(double) )
        {
            m_ICryptValue = new GCryptValueDouble() as GICryptValue<T> ;
        }
        else if( typeof(T) == typeof(string) )
        {
            m_ICryptValue = new GCryptValueString() as GICryptValue<T> ;
        }       
    }
}
