using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using AdServerStandIn;
using Torlara;
using Torlara.DataAccess;
using Torlara.Runtime.Caching;
using Torlara.Runtime.Display;
using Torlara.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The SDK's state, its files and the engine are static: every Torlara test starts from a reset engine, a
// fresh persistent-data folder and an uninitialized SDK, with game time running 20x the real clock.
public abstract class TorlaraTestBase : IDisposable
{
    protected const string GameID = "testgame";
    protected AdServer server;
    protected readonly List<int> fetched = new List<int>(), cached = new List<int>();
    protected int notAvailable, fetchedOn;
    readonly List<GameObject> displays = new List<GameObject>();
    readonly IWebProxy savedProxy = WebRequest.DefaultWebProxy;
    readonly string root = Path.Combine(Path.GetTempPath(), "torlara-tests", Guid.NewGuid().ToString("N"));

    protected TorlaraTestBase()
    {
        StartEngine();
        Engine.PersistentDataPath = root;
        typeof(LocalPaths).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        LocalPaths.EnsureLocalStructure(GameID);
        Offline();
        Torlara.Events.OnCampaignFetched += OnFetched;
        Torlara.Events.OnAdCached += OnCached;
        Torlara.Events.OnCampaignNotAvailable += OnNotAvailable;
    }

    void OnFetched(int n) { lock (fetched) fetched.Add(n); fetchedOn = Thread.CurrentThread.ManagedThreadId; }
    void OnCached(int id) { lock (cached) cached.Add(id); }
    void OnNotAvailable() { Interlocked.Increment(ref notAvailable); }

    protected static void StartEngine()
    {
        Engine.Reset();
        Time.timeScale = 20f;
        SDK.SetSDKState(SDK.SDKState.Uninitialized);
    }

    // Requests go to the ad-server stand-in as their proxy; the SDK's URLs stay as written.
    protected void Online(int ads = 1, int cap = 5)
    {
        server = new AdServer(0) { AdCount = ads, Cap = cap }.Start();
        WebRequest.DefaultWebProxy = new WebProxy(server.ProxyUrl);
    }

    // A proxy port where nothing listens: every request fails at once.
    internal static void Offline()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    protected static long Now { get { return TimeManip.ToUnixTime(DateTime.UtcNow); } }

    protected static string AdName(int id, int cap, long start, long end) { return id + "_" + start + "_" + end + "_" + cap + "_ad" + id + ".png"; }

    // An ad image stored by an earlier online start.
    protected static void StoreAd(int id, int cap, long start, long end)
    {
        File.WriteAllBytes(LocalPaths.hermesDirectory + AdName(id, cap, start, end), new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
    }

    protected static void WriteImpressions(string message, long stamp, int shown)
    {
        File.WriteAllText(LocalPaths.prophetDirectory + message + ".txt",
            "{\"dateOfImpressions\":\"" + stamp + "\",\"campaignMessage\":\"" + message + "\",\"impressionsShown\":" + shown + "}");
    }

    // A billboard: a renderer showing its own texture and an AdDisplay with the given id.
    protected Renderer CreateDisplay(int id, Texture2D ownTexture)
    {
        GameObject billboard = new GameObject("Billboard");
        billboard.SetActive(false);
        Renderer renderer = billboard.AddComponent<Renderer>();
        renderer.material.mainTexture = ownTexture;
        billboard.AddComponent<AdDisplay>().ID = id;
        billboard.SetActive(true);
        displays.Add(billboard);
        return renderer;
    }

    public void Dispose()
    {
        foreach (GameObject billboard in displays) UnityEngine.Object.Destroy(billboard);
        Engine.Frame();
        SDK.SetSDKState(SDK.SDKState.Terminated);
        Torlara.Events.OnCampaignFetched -= OnFetched;
        Torlara.Events.OnAdCached -= OnCached;
        Torlara.Events.OnCampaignNotAvailable -= OnNotAvailable;
        if (server != null) server.Stop();
        WebRequest.DefaultWebProxy = savedProxy;
        Engine.Reset();
        try { Directory.Delete(root, true); } catch (IOException) { }
    }
}

// A proxy on 127.0.0.1 that answers every request with an error, counting them.
sealed class FailingProxy : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public int Requests;

    public FailingProxy()
    {
        listener.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 503 Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
        try
        {
            while (true)
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    client.GetStream().Read(new byte[4096], 0, 4096);
                    Interlocked.Increment(ref Requests);
                    client.GetStream().Write(reply, 0, reply.Length);
                }
        }
        catch (Exception) { }
    }

    public void Dispose() { listener.Stop(); }
}

[Collection("Engine")]
public class TorlaraJobsTests : TorlaraTestBase
{
    // T1 online: five speed-test downloads, the hermes campaign, its images in hermes/, every one cached as a texture.
    [Fact]
    public void OnlineStartFetchesTheCampaignAndCachesItsAds()
    {
        Online(ads: 4);
        SDK.InitForAndroid(GameID);

        Assert.True(Engine.RunUntil(() => cached.Count == 4, 10));
        // Replies come back on the main loop, as in Unity, so the downloads don't race on the cache.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, fetchedOn);
        Assert.Equal(SDK.SDKState.Initialized, SDK.GetSDKState());
        Assert.Equal(SDK.NetworkState.HighBandwidth, SDK.GetNetworkState());
        Assert.Equal(5, server.Requests.Count(r => r == "GET http://www.bing.com/"));
        Assert.Equal(new[] { 4 }, fetched);
        Assert.Equal(new[] { 1, 2, 3, 4 }, cached.OrderBy(id => id));
        Assert.Equal(4, Directory.GetFiles(LocalPaths.hermesDirectory, "*.png").Length);
        Assert.Equal("standin-campaign", File.ReadAllText(LocalPaths.prophetDirectory + "campaign.txt"));
        Assert.Equal(1, SDK.GetOrRequestCachedAdForID(2).AdTexture.width);
    }

    // T1 offline: the stored campaign, or none when there is no valid one (no ads, an expired ad, a spent cap).
    [Theory]
    [InlineData("stored", true)]
    [InlineData("none", false)]
    [InlineData("expired", false)]
    [InlineData("spent cap", false)]
    public void OfflineStartUsesTheStoredCampaignWhenValid(string stored, bool available)
    {
        long now = Now;
        if (stored != "none") StoreAd(1, 2, now - 3600000, stored == "expired" ? now - 60000 : now + 3600000);
        File.WriteAllText(LocalPaths.prophetDirectory + "campaign.txt", "offline-campaign");
        if (stored == "spent cap") WriteImpressions("offline-campaign", now, 2);

        SDK.InitForAndroid(GameID);

        Assert.True(Engine.RunUntil(() => fetched.Count + notAvailable > 0, 5));
        Assert.Equal(SDK.NetworkState.Offline, SDK.GetNetworkState());
        Assert.Equal(SDK.SDKState.Initialized, SDK.GetSDKState());
        Assert.Equal(available ? new[] { 1 } : new int[0], fetched);
        if (available) Assert.True(Engine.RunUntil(() => cached.Contains(1), 3));
    }

    // T2: the display shows its own texture, then ad 1; ad time (cap x 10 s) runs out, the campaign
    // refreshes, today's spent cap leaves none, and the display falls back.
    [Fact]
    public void DisplayShowsItsAdAndConsumesTheCampaign()
    {
        Online(ads: 1, cap: 1);
        SDK.InitForAndroid(GameID);
        Texture2D own = new Texture2D(4, 4);
        Renderer renderer = CreateDisplay(1, own);
        Assert.Same(own, renderer.material.mainTexture);

        Assert.True(Engine.RunUntil(() => renderer.material.mainTexture != own, 5));
        Assert.Same(SDK.GetOrRequestCachedAdForID(1).AdTexture, renderer.material.mainTexture);

        Assert.True(Engine.RunUntil(() => notAvailable == 1, 8));
        Assert.Same(own, renderer.material.mainTexture);
        Assert.Equal(2, server.Requests.Count(r => r.EndsWith("/api/v4/hermes")));
        Assert.Contains("\"impressionsShown\":1", File.ReadAllText(LocalPaths.prophetDirectory + "standin-campaign.txt"));
    }

    // T2: two displays start (OnEnable, then Start) and see a level load while active; the first is then
    // disabled and leaves no handler behind: it keeps its texture while the second gets the ad, or uses it up
    // and falls back to its own texture.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DisabledDisplayLeavesNoHandlerBehind(bool adCachedFirst)
    {
        Online(ads: 1, cap: 1);
        SDK.InitForAndroid(GameID);
        if (adCachedFirst) Assert.True(Engine.RunUntil(() => cached.Count == 1, 5));
        Texture2D secondOwn = new Texture2D(4, 4);
        Renderer first = CreateDisplay(1, new Texture2D(4, 4)), second = CreateDisplay(1, secondOwn);
        Texture firstShown = first.material.mainTexture;
        Engine.Frame();
        Engine.LevelLoaded(1);
        first.gameObject.SetActive(false);
        Engine.LevelLoaded(2);

        Assert.True(Engine.RunUntil(() => adCachedFirst ? notAvailable == 1 : second.material.mainTexture != secondOwn, 8));
        Assert.Equal(adCachedFirst, second.material.mainTexture == secondOwn);
        Assert.Same(firstShown, first.material.mainTexture);
    }

    // T3 online: a pause before any ad leaves the SDK running; on quit the display reports, each level that
    // showed an ad is kept with only its own viewing, and the session is uploaded (kept in the backup when the
    // network is lost before the quit).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuitOnlineUploadsTheSession(bool networkLost)
    {
        Online();
        SDK.InitForAndroid(GameID);
        Assert.True(Engine.RunUntil(() => cached.Count == 1, 5));
        Engine.Pause(true);
        Engine.Pause(false);
        Renderer renderer = CreateDisplay(1, new Texture2D(4, 4));
        Engine.RunFrames(30);
        renderer.gameObject.SetActive(false);
        Engine.LevelLoaded(1);
        Engine.LevelLoaded(2);
        renderer.gameObject.SetActive(true);
        Engine.RunFrames(5);
        if (networkLost) Offline();

        Engine.Quit();

        Assert.True(Engine.RunUntil(() => SDK.IsSDKState(SDK.SDKState.Terminated), 5));
        Assert.Equal(networkLost ? 0 : 1, server.SessionCount);
        Assert.Equal(networkLost, File.Exists(LocalPaths.dataPath));
        JSONObject session = new JSONObject(networkLost ? File.ReadAllLines(LocalPaths.dataPath)[0] : server.Sessions[0]);
        Assert.Equal("\"testgame\"", session["gameID"].ToString());
        JSONObject levels = session["levels"];
        Assert.Equal("0", levels[0]["level"].ToString());
        Assert.Equal("2", levels[1]["level"].ToString());
        Assert.Equal("\"standin-campaign\"", levels[1]["displays"][0]["viewerships"][1]["campaignID"].ToString());
        Func<int, float> shown = i => float.Parse(levels[i]["displays"][0]["viewerships"][1]["duration"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(shown(1) > 0 && shown(1) < shown(0));
        Assert.True(File.Exists(LocalPaths.prophetDirectory + "standin-campaign.txt"));
        Assert.Contains("TORLARA_SESSION_ENDED", File.ReadAllText(LocalPaths.logPath));
    }

    // T3 offline: the session goes to the backup with the log; the next online start uploads and clears it.
    [Fact]
    public void QuitOfflineKeepsTheSessionForTheNextOnlineStart()
    {
        long now = Now;
        StoreAd(1, 5, now - 3600000, now + 3600000);
        SDK.InitForAndroid(GameID);
        CreateDisplay(1, new Texture2D(4, 4));
        Assert.True(Engine.RunUntil(() => cached.Count == 1, 5));
        Engine.RunFrames(10);

        Engine.Quit();

        string[] backup = File.ReadAllLines(LocalPaths.dataPath);
        Assert.Single(backup);
        Assert.Contains("\"campaignID\":\"offlineStoredCampaignFound\"", backup[0]);
        Assert.Contains("TORLARA_SESSION_ENDED", File.ReadAllText(LocalPaths.logPath));

        StartEngine();
        Online();
        SDK.InitForAndroid(GameID);
        Assert.True(Engine.RunUntil(() => server.SessionCount == 1, 5));
        Assert.Equal(backup[0], server.Sessions[0]);
        Assert.False(File.Exists(LocalPaths.dataPath));
    }

    // T3 pause: the session is uploaded and the SDK waits in Standby; resume starts it again and the display
    // gets its ad back.
    [Fact]
    public void PauseEndsTheSessionAndResumeStartsAgain()
    {
        Online();
        SDK.InitForAndroid(GameID);
        Texture2D own = new Texture2D(4, 4);
        Renderer renderer = CreateDisplay(1, own);
        Assert.True(Engine.RunUntil(() => cached.Count == 1, 5));
        Engine.RunFrames(10);

        Engine.Pause(true);
        Assert.True(Engine.RunUntil(() => SDK.IsSDKState(SDK.SDKState.Standby), 5));
        Assert.Equal(1, server.SessionCount);

        Engine.Pause(false);
        Assert.Same(own, renderer.material.mainTexture);
        Assert.True(Engine.RunUntil(() => cached.Count == 2 && renderer.material.mainTexture != own, 5));
        Assert.Equal(SDK.SDKState.Initialized, SDK.GetSDKState());
        Assert.Equal(2, fetched.Count);
    }

    // T4: Enable/Disable switch the TORLARA lines; the buffer is written to logs.txt at the session's end.
    [Fact]
    public void ConsoleSwitchesItsLinesAndTheLogIsSaved()
    {
        StringWriter output = new StringWriter();
        TextWriter saved = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            Torlara.Console.Enable();
            Torlara.Console.Log("line shown");
            Torlara.Console.Disable();
            Torlara.Console.Log("line kept");
        }
        finally { System.Console.SetOut(saved); }
        Assert.Contains("TORLARA : line shown", output.ToString());
        Assert.DoesNotContain("line kept", output.ToString());

        SDK.InitForAndroid(GameID);
        Engine.Quit();

        string logs = File.ReadAllText(LocalPaths.logPath);
        Assert.Contains("line shown\n", logs);
        Assert.Contains("line kept\n", logs);
        Assert.Contains("***TORLARA_SESSION_ENDED AT", logs);
        // The speed test that Init started ends on the main loop (xunit waits for what it posted there).
        Assert.True(Engine.RunUntil(() => notAvailable == 1, 5));
    }
}
