/*
 * Stores navigation path state as reactive values: the pixel nav mode flag, the path points, the
 * current and next indices, and a touch-position command. SetPoints replaces the whole points
 * array. The shared Null instance returns empty reactive values and ignores SetPoints, for code
 * that needs an INavigationMoveModel with no path.
 */
using UniRx;
using UnityEngine;

public class NavigationMoveModel : INavigationMoveModel
{
    public static readonly INavigationMoveModel Null = new NullNavigationMoveModel();
    
    private readonly ReactiveProperty<bool> _isPixelNavMode = new ReactiveProperty<bool>(false);
    /// <summary>
    /// Starts as a null array. Subscribers see a new value only when a different array is assigned,
    /// because ReactiveProperty skips equal values and arrays compare by reference.
    /// </summary>
    private readonly ReactiveProperty<Vector3[]> _points = new ReactiveProperty<Vector3[]>();
    private readonly ReactiveProperty<int> _currentIndex = new ReactiveProperty<int>();
    private readonly ReactiveProperty<int> _nextIndex = new ReactiveProperty<int>();
    private readonly ReactiveCommand<Vector2> _whenTouchPosition = new ReactiveCommand<Vector2>();

    public IReactiveProperty<bool> IsPixelNavMode => _isPixelNavMode;
    public IReactiveProperty<Vector3[]> Points => _points;
    public IReactiveProperty<int> CurrentIndex => _currentIndex;
    public IReactiveProperty<int> NextIndex => _nextIndex;
    public IReactiveCommand<Vector2> WhenTouchPosition => _whenTouchPosition;
    
    public void SetPoints(Vector3[] points)
    {
        _points.Value = points;
    }

    private class NullNavigationMoveModel : INavigationMoveModel
    {
        public IReactiveProperty<bool> IsPixelNavMode => EmptyReactiveProperty.Empty<bool>();
        public IReactiveProperty<Vector3[]> Points => EmptyReactiveProperty.Empty<Vector3[]>();
        public IReactiveProperty<int> CurrentIndex => EmptyReactiveProperty.Empty<int>();
        public IReactiveProperty<int> NextIndex => EmptyReactiveProperty.Empty<int>();
        public IReactiveCommand<Vector2> WhenTouchPosition => EmptyReactiveCommand.Empty<Vector2>();
        /// <summary>
        /// Ignores its input, so observers of a Null model never receive points.
        /// </summary>
        public void SetPoints(Vector3[] points) { }
    }
}
