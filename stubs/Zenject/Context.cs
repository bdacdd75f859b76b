// Stand-in for Zenject's installers and contexts: a context installs, builds NonLazy and IInitializable bindings, ticks each frame and disposes when destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// A context builds a container under its parent and runs its installers in listed order. It
    /// then resolves NonLazy bindings and calls Initialize on the local IInitializable bindings.
    /// Update and LateUpdate tick the local tickables, and OnDestroy disposes the local
    /// IDisposables. SceneContext parents itself to ProjectContext, which is made on first use and
    /// kept across loads, and it consumes ExtraBindingsInstallMethod once.
    /// </summary>
    public interface IInstaller
    {
        void InstallBindings();
    }

    public abstract class Installer : IInstaller
    {
        [Inject] protected DiContainer Container { get; private set; }
        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    public abstract class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject] protected DiContainer Container { get; private set; }
        public abstract void InstallBindings();
    }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public abstract class Context : MonoBehaviour
    {
        public readonly List<Type> InstallerTypes = new List<Type>();
        public DiContainer Container { get; private set; }
        List<ITickable> _tickables;
        List<ILateTickable> _lateTickables;
        List<IDisposable> _disposables;

        public abstract void Run();

        public static T Create<T>(params Type[] installerTypes) where T : Context
        {
            var context = new GameObject(typeof(T).Name).AddComponent<T>();
            context.InstallerTypes.AddRange(installerTypes);
            context.Run();
            return context;
        }

        protected void Install(DiContainer parent, Action<DiContainer> extraBindings)
        {
            Container = new DiContainer(parent);
            extraBindings?.Invoke(Container);
            foreach (var type in InstallerTypes)
            {
                var installer = typeof(Component).IsAssignableFrom(type) ? gameObject.AddComponent(type) : Container.Instantiate(type);
                if (installer is Component) Container.Inject(installer);
                ((IInstaller)installer).InstallBindings();
            }
            Container.ResolveNonLazy();
            var initializables = Container.ResolveLocal<IInitializable>();
            _tickables = Container.ResolveLocal<ITickable>();
            _lateTickables = Container.ResolveLocal<ILateTickable>();
            _disposables = Container.ResolveLocal<IDisposable>();
            foreach (var i in initializables) i.Initialize();
        }

        void Update() { if (_tickables != null) foreach (var t in _tickables) t.Tick(); }
        void LateUpdate() { if (_lateTickables != null) foreach (var t in _lateTickables) t.LateTick(); }

        void OnDestroy()
        {
            var disposables = _disposables;
            _tickables = null; _lateTickables = null; _disposables = null;
            if (disposables != null) foreach (var d in disposables) d.Dispose();
        }
    }

    public class SceneContext : Context
    {
        public static Action<DiContainer> ExtraBindingsInstallMethod;

        public override void Run()
        {
            var extra = ExtraBindingsInstallMethod;
            ExtraBindingsInstallMethod = null;
            Install(ProjectContext.Instance.Container, extra);
        }
    }

    public class ProjectContext : Context
    {
        static ProjectContext _instance;
        public static ProjectContext Instance => _instance != null ? _instance : Create<ProjectContext>();

        public override void Run()
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            Install(null, null);
        }
    }
}
