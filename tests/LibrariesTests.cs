using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CinemaDirector;
using CinemaDirector.Extends;
using DamienG.Security.Cryptography;
using Lobby;
using UnityEngine;
using Utility;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class LibrariesTests
{
    [Fact]
    public void ALoopStartEventPausesTheCutsceneAtItsTimeUntilTheHitWindowCloses()
    {
        EngineHost.Reset();
        var cutscene = new GameObject("Cutscene").AddComponent<Cutscene>();
        cutscene.Duration = 5f;
        var group = new GameObject("Group").AddComponent<ActorTrackGroup>();
        group.transform.parent = cutscene.transform;
        var loopStart = new GameObject("LoopStart").AddComponent<GeneralEvent>();
        loopStart.transform.parent = group.transform;
        loopStart.EventName = "LoopStartPoint";
        loopStart.Firetime = 1f;

        var actor = new GameObject("Actor");
        actor.SetActive(false);
        var hit = actor.AddComponent<JackpotHitButton>();
        hit.JackpotButton = new GameObject("Button").AddComponent<UIButton>();
        hit.TimeLimit = 0.5f;
        hit.AfterGoTo = 3f;
        actor.SetActive(true);
        group.Actor = actor.transform;

        cutscene.Play();
        EngineHost.RunFrames(54); // 0.9 s
        Assert.Equal(Cutscene.CutsceneState.Playing, cutscene.State);
        Assert.False(hit.JackpotButton.isEnabled);

        EngineHost.RunFrames(12); // past the event at 1 s
        Assert.Equal(Cutscene.CutsceneState.Paused, cutscene.State);
        Assert.Equal(1f, cutscene.RunningTime);
        Assert.True(hit.JackpotButton.isEnabled);

        EngineHost.RunFrames(40); // the 0.5 s window closes with no press
        Assert.Equal(Cutscene.CutsceneState.Playing, cutscene.State);
        Assert.True(cutscene.RunningTime >= 3f);
        Assert.False(hit.JackpotButton.isEnabled);
    }

    [Fact]
    public void QRCodeMgrTurnsTextIntoAQrImageThatReadsBack()
    {
        const string text = "http://127.0.0.1:8080/invite?code=42";
        Color32[] pixels = QRCodeMgr.MakeQRCode(text, 120, 120);

        Assert.Equal(120 * 120, pixels.Length);
        var rgb = new byte[pixels.Length * 3];
        for (int i = 0; i < pixels.Length; i++)
        {
            rgb[i * 3] = pixels[i].r;
            rgb[i * 3 + 1] = pixels[i].g;
            rgb[i * 3 + 2] = pixels[i].b;
        }
        var source = new RGBLuminanceSource(rgb, 120, 120, RGBLuminanceSource.BitmapFormat.RGB24);
        Result read = new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source)));
        Assert.Equal(text, read.Text);
    }

    [Fact]
    public void DownloadSchedulerSavesAFileWhoseCrcMatchesAndRefusesAChangedOne()
    {
        EngineHost.Reset();
        byte[] published = Encoding.ASCII.GetBytes("bundle v1");
        var served = new Dictionary<string, byte[]>
        {
            { "/good.bin", published },
            { "/changed.bin", Encoding.ASCII.GetBytes("bundle v2") },
        };
        string crc = RentetiaUtility.FormatCRC32(new Crc32().ComputeHash(published));
        string dir = Path.Combine(Path.GetTempPath(), "LibrariesTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        int port = FreePort();
        using var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        Task.Run(() => Serve(http, served));

        new GameObject("DownloadScheduler").AddComponent<DownloadScheduler>();
        var listener = new MissionRecorder();
        string[] hosts = { "http://127.0.0.1:" + port + "/" };
        DownloadScheduler.CreateMission(listener);
        DownloadScheduler.SetMissionContinueIfFailedOne(true);
        DownloadScheduler.AddDownloadFileToMission(hosts, "good.bin", dir, crc);
        DownloadScheduler.AddDownloadFileToMission(hosts, "changed.bin", dir, crc);
        DownloadScheduler.PushMission();
        DownloadScheduler.StartWork();
        var watch = Stopwatch.StartNew();
        while (!listener.Ended && watch.Elapsed < TimeSpan.FromSeconds(30))
        {
            EngineHost.RunFrame();
            Thread.Sleep(5);
        }

        Assert.Equal(new[] { "good.bin" }, listener.Finished);
        Assert.Contains("CRC32", listener.Failed["changed.bin"]);
        Assert.Equal(published, File.ReadAllBytes(Path.Combine(dir, "good.bin")));
        Assert.False(File.Exists(Path.Combine(dir, "changed.bin")));

        // A mission whose host is no URL (its scheme left out) fails, and the next one still runs.
        var broken = new MissionRecorder();
        DownloadScheduler.CreateMission(broken);
        DownloadScheduler.AddDownloadFileToMission(new[] { "127.0.0.1:" + port + "/" }, "good.bin", dir, crc);
        DownloadScheduler.PushMission();
        var next = new MissionRecorder();
        DownloadScheduler.CreateMission(next);
        DownloadScheduler.AddDownloadFileToMission(hosts, "good.bin", dir, crc);
        DownloadScheduler.PushMission();
        watch.Restart();
        while (!next.Ended && watch.Elapsed < TimeSpan.FromSeconds(30))
        {
            EngineHost.RunFrame();
            Thread.Sleep(5);
        }

        Assert.True(broken.Ended);
        Assert.Equal(new[] { "good.bin" }, next.Finished);
    }

    [Fact]
    public void InAppPurchaseFindsNothingBoughtAndABuyingAttemptComesBackUnpaid()
    {
        EngineHost.Reset();
        var iap = new GameObject("InAppPurchase").AddComponent<InAppPurchase>();
        Assert.False(iap.RequestSetup().keepWaiting);
        Assert.True(iap.Supported);

        InAppPurchase.InventoryRequest inventory = iap.RequestInventory();
        Assert.False(inventory.keepWaiting);
        Assert.Empty(inventory.Inventory.GetAllPurchases());
        string product = InAppPurchaseProductID.GetAllProductIDs()[0];
        Assert.False(iap.HasPurchased(product));

        InAppPurchase.PurchaseRequest purchase = iap.RequestPurchase(product, "payload");
        Assert.False(purchase.keepWaiting);
        Assert.Null(purchase.Purchase);
        Assert.NotEqual(0, purchase.Response);
        Assert.False(iap.HasPurchased(product));
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void Serve(HttpListener http, Dictionary<string, byte[]> files)
    {
        while (http.IsListening)
        {
            HttpListenerContext context;
            try { context = http.GetContext(); }
            catch (Exception) { return; }
            byte[] body;
            if (files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                context.Response.OutputStream.Write(body, 0, body.Length);
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    class MissionRecorder : DownloadScheduler.MissionListener
    {
        public readonly List<string> Finished = new List<string>();
        public readonly Dictionary<string, string> Failed = new Dictionary<string, string>();
        public volatile bool Ended;

        public void OnFinishedFile(int missionId, string fileName, string crc32) { Finished.Add(fileName); }
        public void OnFailedFile(int missionId, string fileName, string error) { Failed[fileName] = error; }
        public void OnFinished(int missionId) { Ended = true; }
        public void OnFailed(int missionId) { Ended = true; }
        public void OnCancel(int missionId) { Ended = true; }
        public void OnEnqueue(int missionId, int index) { }
        public void OnStart(int missionId) { }
        public void OnStartFile(int missionId, string fileName) { }
        public void OnDownloading(int missionId, float progress) { }
        public void OnDownloadingFile(int missionId, string fileName, float progress) { }
    }
}
