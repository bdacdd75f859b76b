/*
 * Subclasses supply the collider, the per-frame move and the rotation, while this base wires up
 * the shared state. The constructor subscribes to model swaps, battle mode, animation delays, the
 * stun ability, termination and the frame update. All of these go into one disposable set, which
 * Dispose releases when the actor terminates. Each new game object refreshes the moveable and
 * animator models, rebuilds the collider and reapplies the speed.
 */
using System;
using System.ComponentModel;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

// Moves an actor's model toward its destination every frame: speed from battle mode, direction from the destination,
// a pause while a hit delay runs, and a collider sized from the class's model row.
public abstract class MoveableController : IActorController, IDisposable
{
    // Counts down a pause; Occur is true while it runs.
    protected class Timer
    {
        private float _until;
        /// <summary>
        /// Stores the end time, so Set(0.5) at time 10 keeps Occur true until 10.5.
        /// </summary>
        public void Set(float seconds) => _until = Time.time + seconds;
        public bool Occur() => Time.time < _until;
    }

    protected readonly IUnit _unit;
    protected readonly InputModel _inputModel;
    protected readonly Timer _timer = new Timer();
    protected IUnityModel _unityModel;
    protected IMoveableModel _moveableModel;
    protected IAnimatorModel _animatorModel;
    protected Vector3 _moveDirection;
    protected float _currMoveSpeed;
    protected bool _isStun;
    protected NavMeshHit _navMeshHit;
    protected IClassModelTable ClassModelTable { get; }
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected MoveableController(ITiming timing, IUnit unit, InputModel inputModel, ActorModel actorModel, IUnityModel uModel,
        IClassModelTable classModelTable, DefItem.Transform defTransform, DefSkillTable defSkillTable,
        [InjectOptional] RiderModel riderModel, [InjectOptional] INavigationMoveModel navigationMoveModel)
    {
        _unit = unit;
        _inputModel = inputModel;
        _unityModel = uModel;
        ClassModelTable = classModelTable;
        uModel.WillChangeGameObject().Subscribe(OnWillChangeUnityModel).AddTo(_disposables);
        uModel.DidChangeGameObject().Subscribe(OnDidChangeGameObject).AddTo(_disposables);
        inputModel.BattleMode.Subscribe(_ => UpdateMoveSpeed()).AddTo(_disposables);
        inputModel.DelayAnmation.Subscribe(e => _timer.Set(e.IntervalTime)).AddTo(_disposables);
        // The unit counts as stunned while its IS_STUN value is above zero.
        unit.Abilities.WhenChangedAbility(ABIL_TYPE.IS_STUN).Subscribe(e => _isStun = e.Get(ABIL_TYPE.IS_STUN) > 0).AddTo(_disposables);
        actorModel.WhenTerminate().Subscribe(_ => Dispose()).AddTo(_disposables);
        // Updates start right away, while _moveableModel and _animatorModel stay null until the
        // first game object arrives.
        Observable.EveryUpdate().Subscribe(_ => MoveUpdate()).AddTo(_disposables);
    }

    public abstract void SetCollider();
    public abstract void MoveUpdate();
    protected abstract void UpdateRotatation();

    protected virtual void OnWillChangeUnityModel(IUnityModel uModel)
    {
        // Clearing the direction stops motion that was based on the model about to be replaced.
        _moveDirection = Vector3.zero;
    }

    protected virtual void OnDidChangeGameObject(IUnityModel uModel)
    {
        _unityModel = uModel;
        _moveableModel = uModel.MoveableModel;
        _animatorModel = uModel.AnimatorModel;
        SetCollider();
        UpdateMoveSpeed();
    }

    private void UpdateMoveSpeed()
    {
        // Battle mode can change before any model has loaded; the speed is then applied by the
        // next OnDidChangeGameObject.
        if (_moveableModel == null) return;
        _currMoveSpeed = _inputModel.BattleMode.Value ? _moveableModel.BattleMoveSpeed : _moveableModel.MoveSpeed;
        _moveableModel.CurrentMoveSpeed.Value = _currMoveSpeed;
    }

    protected void UpdateMoveDirection()
    {
        var gap = _moveableModel.DestPosition - _moveableModel.Position;
        // A zero gap gives a zero direction and a zero animator velocity, which avoids normalizing
        // a zero vector; otherwise the velocity is the current speed.
        _moveDirection = gap.sqrMagnitude > 0 ? gap.normalized : Vector3.zero;
        _animatorModel.SetFloat(AnimatorParametersHash.MoveVelocity, _moveDirection == Vector3.zero ? 0f : _currMoveSpeed);
    }

    // A model that ended up below the nav mesh is put back on it.
    protected void CheckTerrain()
    {
        // Only a non-flying model more than one unit below the sampled mesh point moves: y 3.5
        // against a mesh at 5 snaps back, but y 4.5 does not.
        if (!_moveableModel.IsFly && World.SamplePosition(_moveableModel.Position, ref _navMeshHit) && _moveableModel.Position.y < _navMeshHit.position.y - 1f)
            _moveableModel.Position = _navMeshHit.position;
    }

    public void Dispose() => _disposables.Dispose();
}
