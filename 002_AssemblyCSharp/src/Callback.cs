/*
 * App42 callback that writes each result's text, or an exception's text, into one static string
 * that every later call overwrites.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine;


public class Callback : App42CallBack
{
    public static string response = string.Empty;

    public void OnSuccess(object obj)
    {
        response = obj.ToString();
    }

    public void OnException(System.Exception ex)
    {
        response = ex.ToString();
    }
}
