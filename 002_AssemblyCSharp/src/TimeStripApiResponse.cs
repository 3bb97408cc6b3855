/*
 * Handles the time-strip API reply. It keeps the raw text in PhotoPicker.responseofTimeApiStrip
 * and decodes it as JSON. The date, time, status and title are copied into the shared
 * LiveScoreStripDataBase record. Failures are only logged.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;




public class TimeStripApiResponse : XTPLCallBack
{

    /// <summary>
    /// Called with the raw reply bytes; the text is read as UTF-8, so titles keep their non-ASCII
    /// characters.
    /// </summary>
    public void OnSucess(byte[] result)
    {

        
		string jsonstring = Encoding.UTF8.GetString(result);

        // Stored before parsing, so the raw reply is kept whatever the JSON holds.
        PhotoPicker.responseofTimeApiStrip = jsonstring;

		Hashtable jsonDictionay = MiniJSON.jsonDecode(jsonstring) as Hashtable;

        if (LiveScoreStripDataBase.sharedInstance.Current_date != jsonDictionay.GetObject("Current_date") as string)
        {
			
            LiveScoreStripDataBase.sharedInstance.Current_date = jsonDictionay.GetObject("Current_date") as string;

        }

        LiveScoreStripDataBase.sharedInstance.Current_time = jsonDictionay.GetObject("Current_time") as string;
        LiveScoreStripDataBase.sharedInstance.match_status = jsonDictionay.GetObject("match_status") as string;

		// A reply without match_status is treated as status "1", so it takes the strip_title
		// branch below.
		if (!jsonDictionay.ContainsKey("match_status"))
		{
			LiveScoreStripDataBase.sharedInstance.match_status = "1";
		}

		if (LiveScoreStripDataBase.sharedInstance.match_status == "0")
		{
			LiveScoreStripDataBase.sharedInstance.title = jsonDictionay.GetObject("message") as string;
		}
		else
		{
			// When strip_title is absent, the title set by an earlier reply stays in place.
			if (jsonDictionay.ContainsKey ("strip_title")) {
				Hashtable jsonArrayCricStrip = jsonDictionay ["strip_title"] as Hashtable;
				LiveScoreStripDataBase.sharedInstance.title = jsonArrayCricStrip.GetObject ("title") as string;


			}
		}

    }

    public void OnException(Exception e)
    {
        Debug.Log("@@@@@@@@@@exception ocuur" + e);
    }

    public bool isDone
    {
        get;
        set;
    }
}
