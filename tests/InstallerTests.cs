/*
 * Checks that the game's installers wire every mapped view. The project context is built once per
 * test from GameInstaller, with Application.dataPath pointing at the repository's Assets folder.
 * Each scene installer then builds a scene context whose every view type must resolve to a UxView.
 * Dispose loads the Empty scene and runs a frame before destroying the scene manager's object and
 * the project context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Zenject;

public class InstallerTests : IDisposable
{
    readonly ProjectContext _project;
    SceneContext _scene;

    /// <summary>
    /// Two directory levels up from this file gives the repository folder that holds tests and
    /// Assets.
    /// </summary>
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

    // A binding that breaks leaves a mapped view unresolved.
    [Theory]
    [InlineData(typeof(LoginSceneInstaller))]
    [InlineData(typeof(MainGameSceneInstaller))]
    public void SceneResolvesEveryMappedView(Type sceneInstaller)
    {
        _scene = Context.Create<SceneContext>(sceneInstaller);
        var views = _scene.Container.Resolve<Dictionary<Type, ViewInfo>>();
        // Without this check, an empty map would pass Assert.All below without testing anything.
        Assert.NotEmpty(views);
        Assert.All(views.Keys, type => Assert.IsAssignableFrom<UxView>(_scene.Container.Resolve(type)));
    }
}
