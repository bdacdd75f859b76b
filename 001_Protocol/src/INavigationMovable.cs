/*
 * Read-only navigation state: pixel nav mode, path points, and current and next point indexes.
 * Points are set with a fly flag, and touch positions are passed in.
 */
using UniRx;
using UnityEngine;

public interface INavigationMovable
{
    IReadOnlyReactiveProperty<bool> IsPixelNavMode { get; }
    IReadOnlyReactiveProperty<Vector3[]> Points { get; }
    IReadOnlyReactiveProperty<int> CurrentIndex { get; }
    IReadOnlyReactiveProperty<int> NextIndex { get; }
    void SetPoints(Vector3[] points, bool isFly);
    void Touched(Vector2 touchPosition);
}
