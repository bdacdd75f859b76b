using System;
using UniRx;
using UnityEngine;

// The circle base under a previewed character follows the stream last handed in for each of its states.
public class CharacterCircleBaseModel : IDisposable
{
    /// <summary>
    /// These start as Disposable.Empty, so a setter's first Dispose call, and Dispose itself, work
    /// before any stream is given.
    /// </summary>
    IDisposable _visible = Disposable.Empty, _rotate = Disposable.Empty, _pos = Disposable.Empty;

    public ReactiveProperty<bool> Visible { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<float> RotationY { get; } = new ReactiveProperty<float>(0f);
    public ReactiveProperty<Vector3> Position { get; } = new ReactiveProperty<Vector3>(Vector3.zero);

    /// <summary>
    /// Each setter disposes the previous subscription before subscribing, so only the latest stream
    /// drives its property. Dispose ends all three, and the properties keep their last values.
    /// </summary>
    public void SetVisibleSetObservable(IObservable<ViewVisible> visible)
    {
        _visible.Dispose();
        // Only the Visible flag of each ViewVisible is kept.
        _visible = visible.Subscribe(v => Visible.Value = v.Visible);
    }

    public void SetRotateObservable(IObservable<float> rotate)
    {
        _rotate.Dispose();
        _rotate = rotate.Subscribe(r => RotationY.Value = r);
    }

    public void SetPosObservable(IObservable<Vector3> pos)
    {
        _pos.Dispose();
        _pos = pos.Subscribe(p => Position.Value = p);
    }

    public void Dispose()
    {
        _visible.Dispose();
        _rotate.Dispose();
        _pos.Dispose();
    }
}
