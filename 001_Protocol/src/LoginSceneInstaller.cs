/*
 * Binds the login scene: the login UI, a MAIN quest model, actor resources, the message
 * dispatcher, account and reply controllers, and a camera controller on a new main camera object.
 */
using UnityEngine;
using Zenject;

/// <summary>
/// The login scene: its screens, and the lobby's reply handling.
/// </summary>
public class LoginSceneInstaller : Installer<LoginSceneInstaller>
{
    public override void InstallBindings()
    {
        LoginGameUIViewInstaller.Install(Container);
        Container.Bind<QuestModel>().WithId("MAIN").AsSingle();
        Container.BindInterfacesAndSelfTo<ActorResources>().AsSingle();
        Container.BindInterfacesAndSelfTo<MessageDispatcher>().AsSingle();
        // NonLazy creates the controller when the container starts, even if nothing injects it.
        Container.BindInterfacesAndSelfTo<AccountController>().AsSingle().NonLazy();
        // Builds a GameObject named Main Camera with a Camera and the MainCamera tag, then adds
        // the controller; AsSingle keeps it to one.
        Container.Bind<LoginCameraController>()
            .FromMethod(c => c.Container.InstantiateComponent<LoginCameraController>(new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }))
            .AsSingle();
        Container.BindInterfacesAndSelfTo<LoginResponseResultReviceController>().AsSingle().NonLazy();
    }
}
