using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AssetBundles;
using AssetBundles.Model;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

public class ServiceTests
{
    static void RunFramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); ++i) { Engine.RunFrame(); Thread.Sleep(5); }
    }

    [Fact]
    public void PatchServiceDownloadsListedBundleFromLocalServer()
    {
        var root = Path.Combine(Path.GetTempPath(), "patch-" + Guid.NewGuid().ToString("N"));
        Application.dataPath = root;
        var bundle = Encoding.UTF8.GetBytes("bundle bytes");
        var json = "{\"buildTimestamp\":\"2024-05-01 10:00:00\",\"assetbundleList\":[{\"name\":\"ui/common\",\"hash\":\"h1\",\"crc\":7,\"size\":" + bundle.Length + "}],\"scenebundleList\":[]}";
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint) probe.LocalEndpoint).Port;
        probe.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                var path = c.Request.Url.AbsolutePath;
                var body = path.EndsWith("/AssetBundles/" + Utility.GetPlatformName() + "/assetbundleinfo.json") ? Encoding.UTF8.GetBytes(json)
                    : path.EndsWith("/AssetBundles/" + Utility.GetPlatformName() + "/ui/common") ? bundle : null;
                c.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();

        var patch = new Patch();
        var patchInfo = new PatchModel();
        var timing = new Timing();
        var service = new HttpPatchService(new Bundle.AssetPathUtil(), timing, patch, patchInfo);
        patchInfo.Data.Value = new PatchData { bundleDownUrl = $"http://127.0.0.1:{port}" };

        service.StreamBundleList();
        RunFramesUntil(() => patch.State != Patch.PatchState.UPDATE_LIST);
        Assert.Equal(Patch.PatchState.WAIT_USER, patch.State);
        Assert.Equal(1, patch.TotalFileCount);

        service.StreamBundles();
        RunFramesUntil(() => patch.State != Patch.PatchState.DOWNLOAD);
        Assert.Equal(Patch.PatchState.COMPLETE, patch.State);
        var saved = Path.Combine(root, "AssetBundles", "ui/common");
        Assert.Equal(bundle, File.ReadAllBytes(saved));
        Assert.Equal("h1 7", File.ReadAllText(saved + ".hash"));

        service.Complete();
        Assert.Equal("2024-05-01 10:00:00", patch.VersionString);
        service.Dispose();
        timing.Dispose();
        Directory.Delete(root, true);
    }

    [Fact]
    public void PopupAnswerReachesCaller()
    {
        var model = new PopupMessageBoxModel();
        IPopupMessageBoxModel popup = model;
        bool? answer = null;
        popup.Call("title", "text", PopupMessageBoxModel.MessageBoxType.MBT_Both).Subscribe(ok => answer = ok);
        Assert.True(model.IsVisible);
        model.OnCancel.Execute();
        Assert.False(answer);
        Assert.False(model.IsVisible);
    }

    [Fact]
    public void GotoLoginSceneWarnsLoadsAndReportsLoading()
    {
        var container = new DiContainer();
        container.Bind<SceneLoadingModel>().AsSingle();
        var go = new GameObject("SceneManager");
        var manager = go.AddComponent<UnitySceneManager>();
        container.Inject(manager);
        var loading = container.Resolve<SceneLoadingModel>();
        bool warned = false;
        manager.WillGotoLoginScene().Subscribe(_ => warned = true);

        manager.GotoLoginScene();
        Assert.True(warned);
        Assert.True(loading.IsSingleLoadingProperty.Value);
        Engine.RunFrame();
        Assert.Equal(UnitySceneManager.LoginSceneName, manager.ActivateSceneName);
        Assert.False(loading.IsSingleLoadingProperty.Value);
        Assert.Equal(1f, loading.ProgressProperty.Value);
        UnityEngine.Object.Destroy(go);
        Engine.RunFrame();
    }

    [Fact]
    public void FinishedTutorialUnlocksItsAchievement()
    {
        var tutorial = new TutorialGuideModel();
        var achievements = new AchievementController(tutorial);
        Assert.False(achievements.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp));
        tutorial.OnFinishTutorial().Execute(DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp);
        Assert.True(achievements.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp));
        Assert.False(achievements.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.QuestDaily));
    }
}
