using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

public class ServiceTests
{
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
}
