/*
 * Two small debugging helpers: GStackTrace.Log writes the current call stack to the Unity console,
 * one method name per entry between separator lines, and GTickCheck measures wall-clock seconds
 * since it was constructed.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.Reflection ;
using UnityEngine ;

///////////////////////////////////////////////////////////////////////////////
public class GStackTrace
{    
    ///////////////////////////////////////////////////////////////////////////
    public static void   Log()
    {
        // Built without file information, so only method names are logged; the first frame is this
        // Log method itself, followed by its callers outward.
        System.Diagnostics.StackTrace        stackTrace = new StackTrace();
        System.Diagnostics.StackFrame[]    stackFrame = stackTrace.GetFrames();

        UnityEngine.Debug.Log("-----------------------------------------") ;
        UnityEngine.Debug.Log("[Stack Trace]") ;

        foreach( var frame in stackFrame )
        {
            MethodBase  method = frame.GetMethod() ;
            UnityEngine.Debug.Log("Name: " + method.Name) ;
        }

        UnityEngine.Debug.Log("-----------------------------------------") ;
    }

}

///////////////////////////////////////////////////////////////////////////////
public class GTickCheck
{
    //////////////////////////////////////////////////////////////////////////
    private DateTime    m_dateTimeNow ;
    string              m_strTitle = "TickCheck" ;
    //////////////////////////////////////////////////////////////////////////
    public GTickCheck()
    {
        // The start time is fixed here; GetTick measures from it and nothing in this class resets
        // it, so a new instance is needed for each interval.
        m_dateTimeNow = DateTime.Now ;   
    }

    //////////////////////////////////////////////////////////////////////////
    public GTickCheck( string strTitle )
    {
        m_strTitle      = strTitle ;
        m_dateTimeNow   = DateTime.Now ;
    }

    //////////////////////////////////////////////////////////////////////////
    public void  Log()
    {
    }

    //////////////////////////////////////////////////////////////////////////
    public double  GetTick()
    {
        TimeSpan    time = DateTime.Now.Subtract( m_dateTimeNow );
        // Returns fractional seconds from DateTime.Now, e.g. 1.5 after one and a half seconds.
        return time.TotalSeconds;
    }
}
