/*
 * Builds MoveableModel instances with isFirst true, so the cached pose starts from the given
 * Transform.
 */
using Zenject;
using UnityEngine;
using UniRx;

public class MoveableModelFactory : IFactory<Transform, MoveableModel>
{
    public MoveableModel Create(Transform param)
    {
        return new MoveableModel(param, true);
    }
}
