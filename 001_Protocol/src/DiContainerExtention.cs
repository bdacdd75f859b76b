/*
 * Binds one implementation under two interfaces: TInterface for every consumer, and TSetter only
 * for the listed view types.
 */
using System;
using Zenject;

public static class DiContainerExtention
{
    public static void BindData<TInterface, TSetter, TImpl>(DiContainer container, params Type[] viewTypes) where TImpl : TInterface, TSetter
    {
        container.Bind<TInterface>().To<TImpl>().AsSingle();
        container.Bind<TSetter>().To<TImpl>().AsSingle().WhenInjectedInto(viewTypes);
    }
}
