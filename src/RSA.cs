/*
 * Pulls the modulus and exponent out of a base64 DER public key by reflecting into Mono's ASN1
 * parser.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;

#region RSA class

internal class RSA
{
    public RSA()
    {
    }
    public static void SimpleParseASN1( string publicKey, ref byte[] modulus, ref byte[] exponent )
    {
        // Input that is not valid base64 throws here.
        byte[] key = Convert.FromBase64String( publicKey );
        Type type = Type.GetType( "Mono.Security.ASN1" );
        ConstructorInfo constructor = type.GetConstructor( new Type[] { typeof( byte[] ) } );
        PropertyInfo property = type.GetProperty( "Value" );
        PropertyInfo property2 = type.GetProperty( "Item" );
        object value = constructor.Invoke( new object[] { key } );
        // Element 1 of the outer SubjectPublicKeyInfo sequence is the BIT STRING that holds the
        // key.
        object value2 = property2.GetValue( value, new object[] { 1 } );
        byte[] array = ( byte[] )property.GetValue( value2, null );
        // Drops the bit string's leading unused-bits byte, so the rest parses as the inner
        // RSAPublicKey sequence.
        byte[] array2 = new byte[ array.Length - 1 ];
        Array.Copy( array, 1, array2, 0, array.Length - 1 );
        value = constructor.Invoke( new object[] { array2 } );
        // Elements 0 and 1 of that sequence are the modulus and the public exponent.
        object value3 = property2.GetValue( value, new object[] { 0 } );
        object value4 = property2.GetValue( value, new object[] { 1 } );
        modulus = ( byte[] )property.GetValue( value3, null );
        exponent = ( byte[] )property.GetValue( value4, null );
    }
}

#endregion
