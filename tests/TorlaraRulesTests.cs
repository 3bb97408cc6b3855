using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Torlara;
using Torlara.DataAccess;
using Torlara.Domain.Ads;
using Torlara.NetSpeedTestTools;
using Torlara.Remote;
using Torlara.Remote.AdServer;
using Torlara.Remote.SessionUpload;
using Torlara.Runtime.Caching;
using Torlara.Runtime.Display.Data;
using Torlara.Utils;
using UnityEngine.StandIn;
using Xunit;

// The rules the Torlara jobs rest on, run through the SDK's own classes.
[Collection("Engine")]
public class TorlaraRulesTests : TorlaraTestBase
{
    static string HermesReply(string totalImages, params string[] images)
    {
        return "{\"success\":true,\"serverDate\":\"" + Now + "\",\"message\":\"spring\",\"total_images\":" + totalImages +
            ",\"images\":[" + string.Join(",", images.Select(i => "{\"image\":\"http://ads.example/img/" + i + "\"}")) + "]}";
    }

    [Fact]
    public void CampaignFromHermesReply()
    {
        long now = Now;
        Campaign campaign = Campaign.CreateFromJSONResponse(HermesReply("\"2\"", AdName(2, 3, now - 1000, now + 60000), AdName(1, 2, now - 1000, now + 60000)));
        campaign.CheckForInconsistencies();

        Assert.Equal(2, campaign.AdCount);
        Assert.Equal(5, campaign.FrequencyCap);
        Assert.Equal(new[] { 1, 2 }, campaign.Ads.Select(ad => ad.ID));
        Assert.Equal("http://ads.example/img/" + AdName(1, 2, now - 1000, now + 60000), campaign.Ads[0].ServerPath);
        Assert.False(campaign.DetermineIfExpired());
        Assert.Equal("spring", File.ReadAllText(LocalPaths.prophetDirectory + "campaign.txt"));
        Assert.True(File.Exists(LocalPaths.berkleyPath));
        // total_images must be quoted, and must match the images.
        Assert.ThrowsAny<Exception>(() => Campaign.CreateFromJSONResponse(HermesReply("2", AdName(1, 2, now, now))));
        Assert.ThrowsAny<Exception>(() => Campaign.CreateFromJSONResponse(HermesReply("\"2\"", AdName(1, 2, now, now))));
    }

    [Fact]
    public void CampaignFromStoredFiles()
    {
        Assert.True(Campaign.CreateFromStoredFiles().IsEmpty);

        long now = Now;
        StoreAd(2, 4, now - 1000, now - 500);
        StoreAd(1, 1, now - 1000, now + 60000);
        File.WriteAllText(LocalPaths.hermesDirectory + "notes.txt", "not an ad");
        Campaign campaign = Campaign.CreateFromStoredFiles();
        campaign.CheckForInconsistencies();

        Assert.Equal(2, campaign.AdCount);
        Assert.Equal(5, campaign.FrequencyCap);
        Assert.Equal("offlineStoredCampaignFound", campaign.Message);
        Assert.True(campaign.Ads[0].IsDownloaded);
        Assert.True(campaign.DetermineIfExpired());
    }

    // Impressions of today cut the cap (never below 0); a file of an earlier day is deleted.
    [Theory]
    [InlineData(0, 2, 3, true)]
    [InlineData(0, 7, 0, true)]
    [InlineData(1, 2, 5, false)]
    public void CheckForInconsistenciesAppliesTodaysImpressions(int daysAgo, int shown, int cap, bool kept)
    {
        long now = Now;
        StoreAd(1, 5, now - 1000, now + 60000);
        WriteImpressions("offlineStoredCampaignFound", now - daysAgo * 86400000L, shown);
        Campaign campaign = Campaign.CreateFromStoredFiles();
        campaign.CheckForInconsistencies();

        Assert.Equal(cap, campaign.FrequencyCap);
        Assert.Equal(kept, File.Exists(LocalPaths.prophetDirectory + "offlineStoredCampaignFound.txt"));
    }

    // The buffer holds cap x 10 s; running out raises the event. Impressions add up per day, keeping the
    // day's first stamp, and cut the next campaign's cap until none is left.
    [Fact]
    public void ImpressionBufferRunsOutAndImpressionsAddUpPerDay()
    {
        SDK.SetSDKState(SDK.SDKState.Terminated);
        int consumed = 0;
        Campaign.Events.ImpressionsFullyConsumedForIDHandler onConsumed = () => consumed++;
        Campaign.Events.OnImpressionsFullyConsumed += onConsumed;
        try
        {
            long now = Now;
            StoreAd(1, 3, now - 1000, now + 60000);
            string path = LocalPaths.prophetDirectory + "offlineStoredCampaignFound.txt";

            Campaign first = Campaign.CreateFromStoredFiles();
            first.CheckForInconsistencies();
            first.CreateRuntimeObjects();
            first.ConsumeCampaign(12);
            first.SaveImpressions();
            Assert.Equal(0, consumed);
            Assert.Contains("\"impressionsShown\":1", File.ReadAllText(path));
            string stamp = new JSONObject(File.ReadAllText(path))["dateOfImpressions"].ToString();

            Campaign second = Campaign.CreateFromStoredFiles();
            second.CheckForInconsistencies();
            Assert.Equal(2, second.FrequencyCap);
            second.CreateRuntimeObjects();
            second.ConsumeCampaign(15);
            Assert.Equal(0, consumed);
            second.ConsumeCampaign(6);
            Assert.Equal(1, consumed);
            second.SaveImpressions();
            Assert.Contains("\"impressionsShown\":3", File.ReadAllText(path));
            Assert.Equal(stamp, new JSONObject(File.ReadAllText(path))["dateOfImpressions"].ToString());

            Campaign third = Campaign.CreateFromStoredFiles();
            third.CheckForInconsistencies();
            Assert.Equal(0, third.FrequencyCap);
        }
        finally { Campaign.Events.OnImpressionsFullyConsumed -= onConsumed; }
    }

    // Five runs by default; here two results are averaged, and the test gives up after its allowed failures,
    // reported once, also when a run cannot start.
    [Fact]
    public void SpeedTestAveragesItsResultsAndCountsFailures()
    {
        NetSpeedTestResultValues sum = NetSpeedTestResultValues.EmptyValues() + NetSpeedTestResultValues.Success(1, 8, 8) + NetSpeedTestResultValues.Success(3, 12, 12);
        NetSpeedTestResultValues average = sum / 2;
        Assert.True(average.success);
        Assert.Equal(10f, average.speedInMbps);
        Assert.Equal(2f, average.timeTaken);
        Assert.False((sum + NetSpeedTestResultValues.FailureValues()).success);

        Func<NetSpeedTestOptions, NetSpeedTestResultValues> runSpeedTest = options =>
        {
            NetSpeedTestResultValues delivered = null;
            int deliveries = 0;
            new NetSpeedTestResource().RunSpeedTest(options, new SpeedTestResult { resultValues = r => { delivered = r; deliveries++; } });
            Assert.True(Engine.RunUntil(() => delivered != null, 5));
            Engine.RunFrames(30);
            Assert.Equal(1, deliveries);
            return delivered;
        };
        Online();
        // 60 s of game time (3 s of real time) without progress: a first, cold download is not taken for a stall.
        NetSpeedTestResultValues result = runSpeedTest(new NetSpeedTestOptions("http://speed.example/file", 1, 2, 60));
        Assert.True(result.success);
        Assert.True(result.speedInMbps > 0);
        Assert.Equal(2, server.Requests.Count(r => r == "GET http://speed.example/file"));

        // A proxy that answers every request with an error: 2 failures allowed + 3 results required = 5 tries.
        using (FailingProxy failing = new FailingProxy())
        {
            result = runSpeedTest(new NetSpeedTestOptions("http://speed.example/file", 2, 3, 3));
            Assert.False(result.success);
            Assert.Equal(5, failing.Requests);
        }
        Assert.False(runSpeedTest(new NetSpeedTestOptions("not a link", 1, 1, 3)).success);
    }

    // A display and a download both ask for ad 1, or ad 1's file fails to load: the queue drops its head and
    // goes on to ad 2.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CacheQueueMovesPastAnAdAlreadyCachedOrUnreadable(bool unreadable)
    {
        long now = Now;
        StoreAd(1, 1, now - 1000, now + 60000);
        StoreAd(2, 1, now - 1000, now + 60000);
        Campaign campaign = Campaign.CreateFromStoredFiles();
        campaign.CheckForInconsistencies();
        Cache cache = new Cache();
        campaign.InjectCache(cache);
        if (unreadable) File.Delete(LocalPaths.hermesDirectory + AdName(1, 1, now - 1000, now + 60000));

        cache.RequestCachingForID(1);
        cache.HandleOnAdImageDownloaded(0);
        cache.HandleOnAdImageDownloaded(1);

        Assert.True(Engine.RunUntil(() => cache.IsAdCachedForID(2), 3));
        Assert.Equal(unreadable ? new[] { 2 } : new[] { 1, 2 }, cached);
    }

    // A set adds a viewing once; two sets add up by campaign and keep what only one of them has.
    [Fact]
    public void ViewershipSetsAddUpTheirViewing()
    {
        Func<string, float, DisplayViewership> shown = (campaign, seconds) =>
        {
            DisplayViewership viewership = new DisplayViewership(0, campaign, null);
            viewership.IncrementDuration(seconds);
            return viewership;
        };
        DisplayViewershipSet own = new DisplayViewershipSet(), other = new DisplayViewershipSet();
        own.AddViewership(shown("spring", 2));
        own.AddViewership(shown("winter", 4));
        other.AddViewership(shown("spring", 3));
        other.AddViewership(shown("summer", 1));

        Assert.Equal("spring>2,winter>4", own.ToString());
        Assert.Equal("spring>5,winter>4,summer>1", own.Add(other).ToString());
    }

    // Several sessions go one after another, each once, and the handler hears once; a second batch on the
    // same resource starts again from its first session.
    [Fact]
    public void SessionUploadSendsEachSessionOnce()
    {
        Online();
        int done = 0;
        SessionUploadResponse.Scenario outcome = SessionUploadResponse.Scenario.Timeout;
        SessionUploadResource resource = new SessionUploadResource();
        resource.UploadSessionJSONs(new[] { "{\"n\":1}", "{\"n\":2}", "{\"n\":3}" }, r => { outcome = r.GetScenario(); done++; });

        Assert.True(Engine.RunUntil(() => done > 0 && server.SessionCount == 3, 5));
        Engine.RunFrames(5);
        Assert.Equal(1, done);
        Assert.Equal(SessionUploadResponse.Scenario.Success, outcome);
        Assert.Equal(new[] { "{\"n\":1}", "{\"n\":2}", "{\"n\":3}" }, server.Sessions);

        resource.UploadSessionJSONs(new[] { "{\"n\":4}" }, r => done++);
        Assert.True(Engine.RunUntil(() => done == 2, 5));
        Assert.Equal("{\"n\":4}", server.Sessions[3]);
    }

    // The connection test (a form post) finds the server online. Offline, the campaign request reports a
    // failure, and a values upload ends without its reply throwing.
    [Fact]
    public void RequestsReportTheirOutcome()
    {
        Online();
        bool? online = null;
        MongoServerTest.Events.TestDoneHandler onTestDone = (result, test) => online = result;
        MongoServerTest.Events.OnTestDone += onTestDone;
        new MongoServerTest().CheckIfOnline();
        Engine.RunUntil(() => online != null, 5);
        MongoServerTest.Events.OnTestDone -= onTestDone;
        Assert.True(online);

        Offline();
        AdServerResponse reply = null;
        StringWriter output = new StringWriter();
        TextWriter saved = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            new AdServerRequestExecutor().UploadValues(new NameValueCollection(), r => reply = r);
            new AsyncValuesUploadExecutor().Upload(new NameValueCollection(), TorlaraRemoteGlossary.oracleApi);
            Assert.True(Engine.RunUntil(() => reply != null, 5));
            Engine.RunFrames(5);
        }
        finally { System.Console.SetOut(saved); }
        Assert.Equal(HermesResponseCase.Fail, reply.responseValues.ResponseCase);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void MissingBackupIsNotFound()
    {
        Assert.Equal(BackupReadResultScenario.FileNotFound, LocalData.ReadBackup().resultScenario);
    }
}
