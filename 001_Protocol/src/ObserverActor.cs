/*
 * Observer-type actor that hands navigation to an injected INavigationMovable. Path points, pixel
 * nav mode and the current and next indices are read-only views of that object, and SetPoints and
 * Touched pass input straight through to it.
 */
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

public class ObserverActor : Actor, INavigationMovable
{
    private readonly INavigationMovable _navigationMovable;

    public ObserverActor(
        DiContainer container,
        IUnit unit,
        IUnityModel uModel, 
        InputModel inputModel, 
        ActorInitializer actorInitializer, 
        SoundPlayer soundPlayer, 
        ActorModel actorModel, 
        INavigationMovable navigationMovable,
        ModelDataSetter modelDataSetter)
    : base(
        container, 
        unit,
        uModel, 
        inputModel, 
        actorInitializer,
        soundPlayer, 
        actorModel,
        modelDataSetter)
    {
        _navigationMovable = navigationMovable;
    }

    public override ActorType ActorType => ActorType.OBSERVER_ACTOR;

    /// <summary>
    /// These are read-only views, so callers of this actor can observe path state but can change it
    /// only through SetPoints and Touched.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> IsPixelNavMode => _navigationMovable.IsPixelNavMode;
    public IReadOnlyReactiveProperty<UnityEngine.Vector3[]> Points => _navigationMovable.Points;
    public IReadOnlyReactiveProperty<int> CurrentIndex => _navigationMovable.CurrentIndex;
    public IReadOnlyReactiveProperty<int> NextIndex => _navigationMovable.NextIndex;

    /// <summary>
    /// isFly is passed along with the points, leaving it to the navigation object how the path is
    /// followed.
    /// </summary>
    public void SetPoints(Vector3[] points, bool isFly)
    {
        _navigationMovable.SetPoints(points, isFly);
    }

    public void Touched(UnityEngine.Vector2 touchPosition)
    {
        _navigationMovable.Touched(touchPosition);
    }
}
