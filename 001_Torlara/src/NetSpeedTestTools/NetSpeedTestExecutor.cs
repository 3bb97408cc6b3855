/*
 * Measures download speed by fetching one URL with WebClient while a coroutine checks progress
 * once per second, then repeats the measurement until enough successes can be averaged.
 * NetSpeedTestResource.RunSpeedTest builds a fresh NetSpeedTestExecutor for each attempt.
 * TestUsing resets the executor's state, wires the client events and starts the download. The
 * client events write bytesDownloaded, isDone and completionResults, and AssertProgress reads them
 * each second to deliver the result or fail a stalled download. TerminateResources then stops the
 * coroutine and disposes the client. NetSpeedTestOptions supplies the URL, the retry budget, the
 * sample count and the stall limit.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Torlara.Utils;

namespace Torlara.NetSpeedTestTools
{
    /// <summary>
    /// Runs a single timed download; one instance serves one attempt, since TerminateResources
    /// disposes its client.
    /// </summary>
    class NetSpeedTestExecutor
    {
        WebClient webClient;
        Task assertProgressTask;
        
        /// <summary>
        /// Latest cumulative byte count from progress events, compared each second with the
        /// previous reading to detect a stall.
        /// </summary>
        double bytesDownloaded;
        DateTime testStartTime, testEndTime;
        /// <summary>
        /// Consecutive one-second checks without progress; reset to zero whenever the byte count
        /// moves.
        /// </summary>
        float stagnantTime;
        float maxStarvationTime;

        SpeedTestResult resultCallback;
        NetSpeedTestResultValues completionResults;
        bool isDone;

        /// <summary>
        /// The order matters: the listeners need the client that PrepareForTest creates, and the
        /// download start needs the coroutine task created there too.
        /// </summary>
        internal void TestUsing(string url, float maxStagnantTime, SpeedTestResult resultCallback) {
            this.resultCallback = resultCallback;
            maxStarvationTime = maxStagnantTime;
            PrepareForTest();
            SetupListeners();
            StartTestDownload(url);
        }


        void PrepareForTest() {
            bytesDownloaded = 0;
            stagnantTime = 0;
            isDone = false;

            webClient = new WebClient();
            // Placeholder only; the real start time is stamped after DownloadDataAsync is issued.
            testStartTime = new DateTime();
            assertProgressTask = new Task(AssertProgress());
        }
        void SetupListeners() {
            webClient.DownloadDataCompleted += DownloadDataCompleted;
            webClient.DownloadProgressChanged += DownloadProgressChanged;
            webClient.Disposed += Disposed;
        }

        void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            bytesDownloaded = e.BytesReceived;
        }

        void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e) {
            if (e.Error == null) {
                testEndTime = DateTime.Now;
                // Bits divided by 1024*1024, so the figure counts megabits. For example, 2,621,440
                // bytes give 20,971,520 bits, which is 20; over 4 seconds that yields 5 Mbps on
                // the next lines.
                float dataDownloadedInMB = (float)(e.Result.Length * 8) / (1024 * 1024);
                float timeTakenInSec = (float)(testEndTime - testStartTime).TotalMilliseconds / 1000f;
                float speedInMbps = dataDownloadedInMB / timeTakenInSec;

                // Results are only stored here; the coroutine delivers them on its next one-second
                // check.
                isDone = true;
                completionResults = NetSpeedTestResultValues.Success(timeTakenInSec, dataDownloadedInMB, speedInMbps);
            }

            else {
                completionResults = NetSpeedTestResultValues.FailureValues();
                isDone = true;
            }
        }

        /// <summary>
        /// Clears isDone, so a client disposed mid-test is reported through the stagnation
        /// timeout, not directly.
        /// </summary>
        void Disposed(object sender, EventArgs e) {
            isDone = false;
            completionResults = NetSpeedTestResultValues.FailureValues();
        }

        void StartTestDownload(string url) {
            // Started before the download, so the failure path below finds a running task for
            // TerminateResources to stop.
            assertProgressTask.Start();

            try {
                // Starts the download
                webClient.DownloadDataAsync(new Uri(url));
                // Stamped after the call is issued rather than in PrepareForTest, so the elapsed
                // time spans the asynchronous download.
                testStartTime = DateTime.Now;
            }
            catch (Exception e){
                Console.Log("Offline, failed");
                // A malformed URL makes new Uri throw, so failure is reported at once, without
                // going through the coroutine.
                resultCallback.resultValues.Invoke(NetSpeedTestResultValues.FailureValues());
                TerminateResources();
            }
        }

        /// <summary>
        /// With maxStarvationTime 5, five consecutive checks with an unchanged byte count fail the
        /// test; any change in the count resets the tally.
        /// </summary>
        IEnumerator AssertProgress() {
            double lastBytesDownloaded = 0;
            
            while (true) {
                // Wait for download progress, timestep matters, if it too small it's most likely to claim
                // false results.
                yield return new WaitForSeconds(1);

                // When task is finished, invoke the result's callback
                if (isDone) {
                    // Delivers the stored success or failure and tears down; the callback may
                    // start the next attempt.
                    resultCallback.resultValues.Invoke(completionResults);
                    TerminateResources();
                }
                else {
                    // Downloaded bytes remain stationary, timeout after
                    if (bytesDownloaded == lastBytesDownloaded) {
                        stagnantTime += 1;
                        Console.Log("Download starving for : " + stagnantTime.ToString() + " seconds");

                        // Kill test executor when download was stagnant for too long, return failure
                        if (stagnantTime >= maxStarvationTime) {
                            resultCallback.resultValues.Invoke(NetSpeedTestResultValues.FailureValues());
                            TerminateResources();
                        }
                    }
                    // Still progressing, do nothing
                    else {
                        stagnantTime = 0;
                        Console.Log("Downloaded : " + ((float)bytesDownloaded / 1000f).ToString() + " KB");
                    }

                    lastBytesDownloaded = bytesDownloaded;
                }
			}
		}

        /// <summary>
        /// Stops the polling coroutine if it is still running, then cancels and disposes the
        /// client; disposing raises the Disposed event handled above.
        /// </summary>
        void TerminateResources() {
            if(assertProgressTask != null && assertProgressTask.Running)
                assertProgressTask.Stop();
            webClient.CancelAsync();
            webClient.Dispose();
        }
    }


    /// <summary>
    /// Bundles the test parameters; Default() gives three extra attempts for failures, five
    /// required samples and a five-second stall limit.
    /// </summary>
    class NetSpeedTestOptions
    {
        static string defaultDownloadLink = "http://www.bing.com";
        static int defaultMaxFailCount = 3;
        static int defaultResultCountRequired = 5;
        static float defaultMaxStagnantTime = 5;

        string downloadLink;
        int maxFailCount;
        int requiredResultCount;
        float maxStarveDuration;

        internal NetSpeedTestOptions(string downloadLink, int maxFailCount, int valueSetsRequired, float maxStarveDuration) {
            this.downloadLink = downloadLink;
            this.maxFailCount = maxFailCount;
            this.requiredResultCount = valueSetsRequired;
            this.maxStarveDuration = maxStarveDuration;
        }

        internal static NetSpeedTestOptions Default() {
            return new NetSpeedTestOptions(defaultDownloadLink, defaultMaxFailCount, defaultResultCountRequired, defaultMaxStagnantTime);
        }

        internal string DownloadLink {
            get { return downloadLink; }
        }
        internal int MaxFailCount {
            get { return maxFailCount; }
        }
        internal int RequiredResultCount {
            get { return requiredResultCount; }
        }
        internal float MaxStagnantTime {
            get { return maxStarveDuration; }
        }

    }


    /// <summary>
    /// Drives repeated attempts and averages the successful ones.
    /// </summary>
    class NetSpeedTestResource
    {
        NetSpeedTestExecutor speedTestExecutor;
        NetSpeedTestResultValues resultValueSum = NetSpeedTestResultValues.EmptyValues();
        /// <summary>
        /// Static counters shared by all instances; the constructor resets them, so creating a new
        /// resource restarts the count.
        /// </summary>
        static int attempts = 0;
        static int resultCount = 0;

        internal NetSpeedTestResource() {
            attempts = 0;
            resultCount = 0;
        }

        internal void RunSpeedTest(NetSpeedTestOptions netSpeedTestOptions, SpeedTestResult resultCallback) {
            attempts++;
            speedTestExecutor = new NetSpeedTestExecutor();
            // The wrapper callback decides for each result whether to average, retry or give up; a
            // retry calls RunSpeedTest again from inside it, with a fresh executor.
            speedTestExecutor.TestUsing(netSpeedTestOptions.DownloadLink, netSpeedTestOptions.MaxStagnantTime, new SpeedTestResult() {
                resultValues = (result) => {
                    if (result.success) {
                        // Average
                        resultCount++;
                        NetSpeedTestResultValues individualMetric = NetSpeedTestResultValues.Success(result.timeTaken, result.dataDownloadedInMB, result.speedInMbps);
                        resultValueSum += individualMetric;
                        
                        Console.Log("Results received: " + individualMetric.ToString());
                        

                        // Retest
                        int takesRequired = netSpeedTestOptions.RequiredResultCount;
                        // Exact match: when the fifth of five required successes arrives, the
                        // summed values are divided by 5 and delivered; earlier successes trigger
                        // another run.
                        if (resultCount == takesRequired)
                            {
                                // Average
                                NetSpeedTestResultValues averagedMetric = resultValueSum / takesRequired;
                                Console.Log("Average test metrics : " + (resultValueSum  / takesRequired).ToString());
                            
                                // Deliver
                                resultCallback.resultValues(averagedMetric);
                            }
                        else
                            RunSpeedTest(netSpeedTestOptions, resultCallback);
                            
					}
                    else {
                        // The budget counts every attempt, successes included: with the defaults
                        // of 3 + 5, a failure on the eighth attempt ends the test with a failure
                        // result.
                        if (attempts < netSpeedTestOptions.MaxFailCount + netSpeedTestOptions.RequiredResultCount)
                            RunSpeedTest(netSpeedTestOptions, resultCallback);
                        else {
                            Console.Log("Failed after " + netSpeedTestOptions.MaxFailCount + " attemps");
                            resultCallback.resultValues(NetSpeedTestResultValues.FailureValues());
                        }
					}
                } });
        }
    }
}
