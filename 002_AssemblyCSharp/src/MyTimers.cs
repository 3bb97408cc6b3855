/*
 * Runs an action once after a delay in milliseconds, on a thread pool thread rather than Unity's
 * main thread. The timer is returned as an IDisposable for the caller.
 */
using System;
using System.Timers;
using UnityEngine;

public static class MyTimers {

    public static IDisposable SetTimeOut(System.Action method,int delayinmillisecond)
    {
        System.Timers.Timer timer=new System.Timers.Timer(delayinmillisecond);

        timer.Elapsed+= (source,e)=>{

            method.Invoke();                                
        };
        
        timer.Enabled=true;
        timer.AutoReset=false;
        timer.Start();
        return timer;
    }
}
