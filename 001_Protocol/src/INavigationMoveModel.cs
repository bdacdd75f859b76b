/*
 * Writable navigation state: nav mode, points, and current and next indexes, plus a command
 * carrying touch positions and a points setter.
 */
using UniRx;
using UnityEngine;

public interface INavigationMoveModel
{
    IReactiveProperty<bool> IsPixelNavMode { get; }
    IReactiveProperty<Vector3[]> Points { get; }
    IReactiveProperty<int> CurrentIndex { get; }
    IReactiveProperty<int> NextIndex { get; }
    IReactiveCommand<Vector2> WhenTouchPosition { get; }
    void SetPoints(Vector3[] points);
}
