/*
 * Holds the GameObject and the movement and animator sub-models that present one unit, and
 * coordinates swapping that GameObject. Callers fire WillChange, assign GameObject, then call
 * DidChange. DidChange realigns the movement model to the unit's map direction and destination,
 * refreshes the cached AnimationEventTrigger, and only then notifies DidChangeGameObject
 * subscribers. It therefore needs both GameObject and MoveableModel to be set.
 */
using System;
using UnityEngine;
using Mvc;
using UniRx;

/// <summary>
/// ì´ ëª¨ë¸ì„ í†µí•´ ìœ ë‹›ê°ì²´ì˜ UIë¥¼ í‘œí˜„í•œë‹¤.
/// </summary>
public class UnityModel : Mvc.Model, IUnityModel
{
    #region model
    private GameObject _gameObject;

    public GameObject GameObject { get { return _gameObject; } set { _gameObject = value; } }

    private IMoveableModel _moveableModel;

    /// <summary>
    /// Assigning a new movement model disposes the previous one, so the old instance must not be
    /// used afterwards.
    /// </summary>
    public IMoveableModel MoveableModel
    {
        get { return _moveableModel; }
        set
        {
            if (_moveableModel != null)
                _moveableModel.Dispose();
            _moveableModel = value;
        }
    }

    private IAnimatorModel _animatorModel;

    public IAnimatorModel AnimatorModel
    {
        get { return _animatorModel; }
        set { _animatorModel = value; }
    }

    private UnityModelVisibleType _modelVisibleType;

    public UnityModelVisibleType ModelVisibleType
    {
        get { return _modelVisibleType; }
        set { _modelVisibleType = value; }
    }
    #endregion

    #region action
    private readonly ReactiveCommand<IUnityModel> _willChangeGameObject = new ReactiveCommand<IUnityModel>();
    private readonly ReactiveCommand<IUnityModel> _didChangeGameObject = new ReactiveCommand<IUnityModel>();

    private readonly IResourceFromPool _resourceFromPool;
    private readonly IUnit _unit;
    private readonly ActorModel _actorModel;

    private IDisposable _disposable;

    public UnityModel(IUnit unit, ActorModel actorModel)
    {
        _unit = unit;
        _actorModel = actorModel;
    }
    #endregion

    #region event trigger
    private AnimationEventTrigger _animEventTrigger;

    /// <summary>
    /// Fetched on first read and cached; returns null while no GameObject is assigned.
    /// </summary>
    public AnimationEventTrigger AnimEventTrigger
    {
        get 
        {
            if (_gameObject == null)
                return null;

            if (_animEventTrigger == null)
                _animEventTrigger = _gameObject.GetComponent<AnimationEventTrigger>();

            return _animEventTrigger;
        }
    }
    #endregion

    public IObservable<IUnityModel> WillChangeGameObject()
    {
        return _willChangeGameObject;
    }

    public IObservable<IUnityModel> DidChangeGameObject()
    {
        return _didChangeGameObject;
    }

    public void WillChange()
    {
        _willChangeGameObject.Execute(this);
    }

    public void DidChange()
    {
        InitModel();

        ChangeAnimEventTrigger();

        _didChangeGameObject.Execute(this);
    }

    /// <summary>
    /// DidChangeë¡œ í˜¸ì¶œëœë‹¤.
    /// </summary>
    private void InitModel()
    {
        // ì§€ì†ì ìœ¼ë¡œ ë°”ê²¨ì¤˜ì•¼í•  ì •ë³´ë“¤
        Quaternion rotateTarget = Quaternion.Euler(0, _unit.CurrMapDir, 0);
        // CurrMapDir is a yaw in degrees about the Y axis, so 90 turns the model to face +X.
        _moveableModel.Rotate = rotateTarget;

        // A flying model, or one with an active RIDE exterior, keeps its current position; any
        // other model snaps straight to its destination.
        if (_moveableModel.IsFly)
            return;

        Protocol.ExteriorState_ exteriorStateModel;
        if(_unit.ExteriorStateModel.TryGetValue(Protocol.EXTERIOR_TYPE.RIDE, out exteriorStateModel) && exteriorStateModel.IsActivate())
            return;

        _moveableModel.Position = _moveableModel.DestPosition;
    }

    private void ChangeAnimEventTrigger()
    {
        // The cache is replaced because the old trigger belongs to the previous GameObject; this
        // step requires GameObject to be non-null.
        _animEventTrigger = null;
        _animEventTrigger = _gameObject.GetComponent<AnimationEventTrigger>();
    }

    private void TerminateActorModel(Unit unit)
    {
        _actorModel.Terminate(0f);
    }
}
