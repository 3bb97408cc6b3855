/*
 * Web request factory that hands every URI to WebRequest.CreateDefault, so requests get the
 * platform's default handling.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public class HttpRequestCreator : IWebRequestCreate
{
    public WebRequest Create(Uri uri)
    {
        return WebRequest.CreateDefault(uri);
    }
}
