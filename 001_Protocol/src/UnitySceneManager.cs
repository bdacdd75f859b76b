/*
 * Starts single-mode scene loads and reports them through the shared SceneLoadingModel: LoadScene
 * sets progress to 0 and raises the loading flag, and the sceneLoaded callback sets progress to 1,
 * clears the flag and records the scene name. GotoLoginScene notifies its subscribers before the
 * login load starts. The trigger methods pass straight through to the Animator.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

// Loads scenes and drives the scene flow Animator on its own object; it outlives scene loads.
public class UnitySceneManager : MonoBehaviour
{
    public const string LoginSceneName = "Login";

    readonly ReactiveCommand _willGotoLoginScene = new ReactiveCommand();
    SceneLoadingModel _loadingModel;
    Animator _animator;

    [Inject]
    void Construct(SceneLoadingModel loadingModel)
    {
        _loadingModel = loadingModel;
    }

    void Awake()
    {
        // The Animator is added when absent, so the trigger methods always have one to act on.
        _animator = this.GetOrAddComponent<Animator>();
        DontDestroyOnLoad(gameObject);
        // Subscribed in Awake and removed in OnDestroy, so a destroyed manager receives no
        // callbacks.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public string ActivateSceneName { get; private set; }

    public IObservable<Unit> WillGotoLoginScene() => _willGotoLoginScene;

    public void LoadScene(string sceneName)
    {
        _loadingModel.ProgressProperty.Value = 0f;
        _loadingModel.IsSingleLoadingProperty.Value = true;
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Additive loads leave the loading state and the active scene name untouched.
        if (mode != LoadSceneMode.Single) return;
        ActivateSceneName = scene.name;
        _loadingModel.ProgressProperty.Value = 1f;
        _loadingModel.IsSingleLoadingProperty.Value = false;
    }

    public void GotoLoginScene()
    {
        _willGotoLoginScene.Execute();
        LoadScene(LoginSceneName);
    }

    public AnimatorControllerParameter[] GetParameters() => _animator.parameters;
    public bool GetTrigger(string name) => _animator.GetBool(name);
    public void SetTrigger(string name) => _animator.SetTrigger(name);
    public void ResetTrigger(string name) => _animator.ResetTrigger(name);
}
