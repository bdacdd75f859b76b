using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Zenject;

public class InstallerTests : IDisposable
{
    readonly ProjectContext _project;
    SceneContext _scene;

    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    public InstallerTests()
    {
        Application.dataPath = Path.Combine(RepoDir(), "Assets");
        _project = Context.Create<ProjectContext>(typeof(GameInstaller));
    }

    // Unloads the scene (its context, camera and views), then the project context and what it kept.
    public void Dispose()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        Engine.RunFrame();
        UnityEngine.Object.DestroyImmediate(_project.Container.Resolve<UnitySceneManager>().gameObject);
        UnityEngine.Object.DestroyImmediate(_project.gameObject);
    }

    Dictionary<Type, ViewInfo> Install(Type sceneInstaller)
    {
        _scene = Context.Create<SceneContext>(sceneInstaller);
        var views = _scene.Container.Resolve<Dictionary<Type, ViewInfo>>();
        Assert.All(views.Keys, type => Assert.IsAssignableFrom<UxView>(_scene.Container.Resolve(type)));
        return views;
    }

    [Fact]
    public void LoginSceneBuildsEveryMappedViewKeptLoadedUnderLoginPaths()
    {
        var views = Install(typeof(LoginSceneInstaller));

        Assert.Equal(21, views.Count);
        Assert.All(views, e => Assert.Equal("UI/View/Login/" + e.Key.Name, e.Value.PrefabPath));
        Assert.All(views.Values, info => Assert.False(info.UnloadOnHide));
    }

    [Fact]
    public void MainGameSceneBuildsEveryMappedViewUnderItsTypeNameButCommonItemList()
    {
        var views = Install(typeof(MainGameSceneInstaller));

        Assert.Equal(62, views.Count);
        Assert.Equal("UI/View/MainGame/CommonView", views[typeof(CommonItemListView)].PrefabPath);
        Assert.All(views.Where(e => e.Key != typeof(CommonItemListView)), e => Assert.Equal("UI/View/MainGame/" + e.Key.Name, e.Value.PrefabPath));
        Assert.All(views.Values, info => Assert.True(info.UnloadOnHide));
    }
}
