using UniRx;
using UnityEngine;

// Where the minimap is centred and how its north label is turned, as the minimap camera reports them.
public class MiniMapViewModel : ViewModel
{
    readonly ReactiveProperty<Vector3> _centerPosition = new ReactiveProperty<Vector3>();
    readonly ReactiveProperty<Quaternion> _northLabelRotation = new ReactiveProperty<Quaternion>(Quaternion.identity);

    public IReadOnlyReactiveProperty<Vector3> CenterPosition { get { return _centerPosition; } }
    public IReadOnlyReactiveProperty<Quaternion> NorthLabelRotation { get { return _northLabelRotation; } }

    public void SetCenterPosition(Vector3 position) { _centerPosition.Value = position; }
    public void SetNorthLabelRotation(Quaternion rotation) { _northLabelRotation.Value = rotation; }
}
