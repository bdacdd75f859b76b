/*
 * Binds the view-info dictionary itself and, for each view type keyed in it, one eagerly made
 * instance; subclasses fill the dictionary before InstallBindings runs.
 */
using System;
using System.Collections.Generic;
using Zenject;

public class UIViewInstaller<TDerived> : Installer<TDerived> where TDerived : UIViewInstaller<TDerived>
{
    protected readonly Dictionary<Type, ViewInfo> ViewPrefabPathDic = new Dictionary<Type, ViewInfo>();

    public override void InstallBindings()
    {
        Container.BindInstance(ViewPrefabPathDic);
        foreach (var viewType in ViewPrefabPathDic.Keys)
        {
            Container.Bind(viewType).AsSingle().NonLazy();
            // Each view is also bound as IDisposable so the container disposes it, which requires
            // every listed view type to implement IDisposable.
            Container.Bind<IDisposable>().FromMethod(ctx => (IDisposable)ctx.Container.Resolve(viewType)).AsCached();
        }
    }
}

namespace AllafenFramework.UI { }
namespace AllafenFramework.ResourceLogic { }
