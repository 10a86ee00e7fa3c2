/*
 * Implements GICryptValue<T> for bool, the signed and unsigned 16-, 32- and 64-bit integers,
 * float, double and string, each by the same pattern. set turns the value into bytes with
 * BitConverter, or Encoding.Default for strings, hands them to the base class's _SetValue, draws a
 * fresh key into m_szKey, then calls _SetXOR. get converts the byte array returned by _SetXOR back
 * to the type and immediately calls set with the result, so each read also re-stores the value
 * under a newly drawn key. The base class owns m_szValue and m_szKey, which get and set share.
 */
using System;
using System.Text;

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueBool : GICryptValue<bool>
{
    public override bool get()
    {
        // Reading and then calling set means every get re-stores the value with a key drawn
        // afresh, just as every write does.
        bool bValue = BitConverter.ToBoolean( _SetXOR(), 0 ) ;
        set( bValue ) ;
        return bValue ;
    }

    public override void set( bool value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the key is 1 to
        // 254 and never 0; it is assigned after _SetValue and before _SetXOR, so _SetXOR runs with
        // the new key in place.
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueInt16 : GICryptValue<Int16>
{
    public override Int16 get()
    {
        Int16 nValue = BitConverter.ToInt16( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( Int16 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueInt32 : GICryptValue<Int32>
{
    public override Int32 get()
    {
        Int32 nValue = BitConverter.ToInt32( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( Int32 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueInt64 : GICryptValue<Int64>
{
    public override Int64 get()
    {
        Int64 nValue = BitConverter.ToInt64( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( Int64 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueUInt16 : GICryptValue<UInt16>
{
    public override UInt16 get()
    {
        UInt16 nValue = BitConverter.ToUInt16( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( UInt16 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueUInt32 : GICryptValue<UInt32>
{
    public override UInt32 get()
    {
        UInt32 nValue = BitConverter.ToUInt32( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( UInt32 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueUInt64 : GICryptValue<UInt64>
{
    public override UInt64 get()
    {
        UInt64 nValue = BitConverter.ToUInt64( _SetXOR(), 0 ) ;
        set( nValue ) ;
        return nValue ;
    }

    public override void set( UInt64 value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueFloat : GICryptValue<float>
{
    public override float get()
    {
        float fValue = BitConverter.ToSingle( _SetXOR(), 0 ) ;
        set( fValue ) ;
        return fValue ;
    }

    public override void set( float value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueDouble : GICryptValue<double>
{
    public override double get()
    {
        // As in every numeric type here, the conversion reads from index 0 of the array _SetXOR
        // returns; for double that is eight bytes.
        double dValue = BitConverter.ToDouble( _SetXOR(), 0 ) ;
        set( dValue ) ;
        return dValue ;
    }

    public override void set( double value )
    {
        byte[] byBuffer = BitConverter.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}

//////////////////////////////////////////////////////////////////////////////
public class GCryptValueString : GICryptValue<string>
{
    public override string get()
    {
        // A null m_szValue marks an empty string: set stores both null and empty input that way,
        // so get returns string.Empty for either and skips _SetXOR.
        if( null == m_szValue )
            return string.Empty ;

        // The byte form comes from Encoding.Default of the running platform; set and get both use
        // it, so text is decoded with the same encoding it was encoded with.
        string strValue = Encoding.Default.GetString( _SetXOR() ) ;
        set( strValue ) ;
        return strValue ;
    }

    public override void set( string value )
    {
        if( string.IsNullOrEmpty( value ) )
        {
            m_szValue = null ;
            // Key 0 pairs with the null value only in this empty case; non-empty strings get a key
            // from 1 to 254 below.
            m_szKey = 0 ;
            return ;
        }

        byte[] byBuffer = Encoding.Default.GetBytes( value ) ;
        _SetValue( byBuffer ) ;
        m_szKey = (byte)UnityEngine.Random.Range( 1, 255 ) ;
        _SetXOR() ;
    }
}
