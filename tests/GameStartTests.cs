/*
 * Loads the first scene with console output captured, then checks that the scene creates the game
 * manager, that the SDK reaches Initialized, that three purchasable items and a notification
 * registration appear, and that Quit moves the SDK to Closing. Placement lines are counted in the
 * captured log afterwards.
 */
using System;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.StandIn;
using SDK = Torlara.SDK;
using UnityEngine.StandIn;
using Xunit;

// G1: the game's first scene, as the example host builds it, against the ad-server stand-in.
[Collection("Engine")]
public class GameStartTests : TorlaraTestBase
{
    [Fact]
    public void TheFirstSceneStartsEveryComponentAndQuitEndsTheAdSession()
    {
        Online(ads: 2);
        App42StandIn.Reset();
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        // The synchronized writer serializes writes from any thread into one buffer; the finally
        // block puts the original writer back even when an assertion fails.
        System.Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            // Clearing the static instance first makes the NotNull check prove that the scene load
            // set it.
            GameManager.sp = null;
            Scene.Load();
            Assert.NotNull(GameManager.sp);
            Assert.True(Engine.RunUntil(() => cached.Count == 2, 15));
            Assert.Equal(new[] { 2 }, fetched);
            Assert.Equal(SDK.SDKState.Initialized, SDK.GetSDKState());
            Assert.Equal(3, Unibiller.AllPurchasableItems.Length);
            Assert.Contains(Engine.AndroidCalls, call => call.Contains("registerForNotification"));
            Engine.Quit();
            Assert.Equal(SDK.SDKState.Closing, SDK.GetSDKState());
        }
        finally { System.Console.SetOut(console); }
        string text = log.ToString();
        Assert.Equal(16, text.Split('\n').Count(line => line.Contains("assignAppIDs ADMOFI_PLACEMENT_ID_")));
        Assert.Equal(16, text.Split('\n').Count(line => line.Contains("requestInterstitalAd ADMOFI_PLACEMENT_ID_")));
    }
}
