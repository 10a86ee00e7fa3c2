/*
 * Wraps UnityEngine.Debug logging and drawing behind a static class also named Debug, so
 * unqualified Debug calls in this program resolve here instead of to Unity's class. Every logging,
 * drawing and assert method is marked Conditional on ENABLE_DEBUG, so the compiler drops those
 * calls, and the evaluation of their arguments, from any caller built without that symbol.
 */
using UnityEngine;
using System ;
using System.Diagnostics;

//////////////////////////////////////////////////////////////////////////////
public static class Debug
{
   /// <summary>
   /// Not conditional: reports Unity's build flag at run time whether or not ENABLE_DEBUG is
   /// defined.
   /// </summary>
   public static bool isDebugBuild
   {
      get { return UnityEngine.Debug.isDebugBuild; }
   }

   [Conditional("ENABLE_DEBUG")]
   public static void Log(object message)
   {
         UnityEngine.Debug.Log( message ) ;
   }

   [Conditional("ENABLE_DEBUG")]
   public static void Log(object message, UnityEngine.Object context)
   {
         UnityEngine.Debug.Log( message, context ) ;
   }

   [Conditional("ENABLE_DEBUG")]
   public static void LogError(object message) 
   {
         UnityEngine.Debug.LogError( message ) ;
   }

   [Conditional("ENABLE_DEBUG")]
   public static void LogError(object message, UnityEngine.Object context)
   {
         UnityEngine.Debug.LogError( message, context ) ;
   }

   [Conditional("ENABLE_DEBUG")]
   public static void LogWarning(object message)
   {
         // Converts with ToString before passing on, so a null message throws
         // NullReferenceException here, unlike Log and LogError.
         UnityEngine.Debug.LogWarning( message.ToString() ) ;
   }

   [Conditional("ENABLE_DEBUG")]
   public static void LogWarning(object message, UnityEngine.Object context)
   {
         UnityEngine.Debug.LogWarning( message.ToString(), context ) ;
   }
   [Conditional("ENABLE_DEBUG")]
   public static void DrawLine( Vector3 start, Vector3 end, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
   {
         UnityEngine.Debug.DrawLine( start, end, color, duration, depthTest ) ;
   }
   [Conditional("ENABLE_DEBUG")]
   public static void DrawRay( Vector3 start, Vector3 dir, Color color = new Color() , float duration = 0.0f, bool depthTest = true )
   {
      UnityEngine.Debug.DrawRay( start, dir, color, duration, depthTest ) ;
   }

    [Conditional("ENABLE_DEBUG")]
    public static void Assert( bool condition )
    {
        // Throws a bare Exception with no message when the condition is false.
        if ( false == condition )
            throw new Exception() ;
    }
}
