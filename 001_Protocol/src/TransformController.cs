/*
 * Applies transformation state to an actor: each modification of the TRANSFORM exterior state is
 * mapped to a class id and passed to OnTransform. The constructor also applies an already active
 * transformation once. OnTransform always records the class on ActorModel, but rebuilds the model
 * only after the actor has loaded.
 */
using UniRx;

/// <summary>
/// 변신을 적용하는 Controller
/// </summary>
public class TransformController : IActorController
{
    readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly ActorModel _actorModel;
    private readonly ModelDataSetter _modelDataSetter;
    private readonly IUnityModel _unityModel;

    public TransformController(
        ActorModel actorModel, 
        IUnit unit,
        IUnityModel unityModel,
        ModelDataSetter modelDataSetter,
        DefItem.Transform defTransform)
    {
        _unityModel = unityModel;
        _actorModel = actorModel;
        _modelDataSetter = modelDataSetter;

        _actorModel
            .WhenTerminate()
            .Subscribe(
                _ => Terminate())
            .AddTo(_disposables);

        unit.ExteriorStateModel
            .WhenExteriorModified
            .Where(e => e == Protocol.EXTERIOR_TYPE.TRANSFORM)
            .Select(e =>
            {
                Protocol.ExteriorState_ exteriorState;
                unit.ExteriorStateModel.TryGetValue(e, out exteriorState);
                // An inactive state maps to class id 0, as does an exterior number missing from
                // the transform table.
                if (!exteriorState._bIsActivate)
                {
                    return 0;
                }

                DefItem.Transform.Data data;
                return defTransform.TryGetValue(exteriorState._iExteriorNo, out data) ? data.ClassID : 0;
            })
            .Subscribe(OnTransform)
            .AddTo(_disposables);
        Protocol.ExteriorState_ temp;
        DefItem.Transform.Data data2;
        // This initial check skips class id 0, unlike the stream, which forwards 0 as well.
        if (unit.ExteriorStateModel.TryGetValue(Protocol.EXTERIOR_TYPE.TRANSFORM, out temp) &&
            temp.IsActivate() &&
            defTransform.TryGetValue(temp._iExteriorNo, out data2) &&
            data2.ClassID > 0)
        {
            OnTransform(data2.ClassID);
        }
    }

    private void OnTransform(int classId)
    {
        _actorModel.SetTransformation(classId);

        // 스폰 이전에 호출될 경우 함수를 등록하고
        // 스폰 이후에서는 바로 변경시킨다.
        if (!_actorModel.IsLoaded)
        {
            return;
        }

        // The rebuilt model is placed at the destination position and yaw rather than at the
        // current position.
        _modelDataSetter.SetModelDataByClassID(classId,
                _unityModel.MoveableModel.DestPosition,
                _unityModel.MoveableModel.DestRotationY);
    }

    private void Terminate()
    {
        _disposables.Dispose();
    }
}
