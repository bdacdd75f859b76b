using System;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Makes a material and craft item view through the container, handing it its parent and streams.
/// </summary>
public class MatterAndCraftItemViewFactory : IFactory<Transform, IObservable<Unit>, IObservable<Recipe>, IObservable<Unit>, MatterAndCraftItemView>
{
    private readonly DiContainer _container;

    public MatterAndCraftItemViewFactory(DiContainer container)
    {
        _container = container;
    }

    public MatterAndCraftItemView Create(Transform parent, IObservable<Unit> a, IObservable<Recipe> b, IObservable<Unit> c) =>
        _container.Instantiate<MatterAndCraftItemView>(parent, a, b, c);
}
