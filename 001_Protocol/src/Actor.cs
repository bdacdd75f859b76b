/*
 * Wraps a game unit and its Unity model as a scene actor, passing loading, termination and
 * transformation state through to a shared ActorModel. The constructor hooks the unit's
 * ability-change handler through the ActorUnit setter and subscribes to the model's terminate
 * signal. When that signal fires, the unit is detached and the subscription is released.
 * Initialization hands position and rotation to ModelDataSetter, and one overload first fills the
 * unit from an account character record. HP rising from zero triggers a revival on the input
 * model, and hits play a sound on the model's GameObject.
 */
using System;
using Protocol;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class Actor : IActor, IDisposable
{
    #region bass
    protected readonly Zenject.DiContainer _container;
    protected readonly IUnityModel       _model;
    #endregion
    
    #region others
    protected IUnityModel              _oldModel;
    protected readonly InputModel      _inputModel;
    private IUnit              _unit;
    private readonly ActorInitializer  _actorInitializer;
    private readonly SoundPlayer       _soundPlayer;
    private readonly ActorModel        _actorModel;
    private readonly ModelDataSetter   _modelDataSetter;
    private readonly IDisposable       _disposeTerminate;
    #endregion
    
    public Actor(Zenject.DiContainer container, IUnit unit, IUnityModel uModel, InputModel inputModel, ActorInitializer actorInitializer, SoundPlayer soundPlayer, ActorModel actorModel, ModelDataSetter modelDataSetter)
    {
        // Each actor gets its own child container, so bindings added through Container stay local
        // to this actor.
        _container = container.CreateSubContainer();
        // Assigned through the property rather than the field so that the AbilityChanged handler
        // gets attached.
        ActorUnit = unit;
        _model = uModel;
        _inputModel = inputModel;
        _actorInitializer = actorInitializer;
        _soundPlayer = soundPlayer;
        _actorModel = actorModel;
        _modelDataSetter = modelDataSetter;
        // The handle is kept so that ActorTerminate can end this subscription once termination has
        // run.
        _disposeTerminate = _actorModel.WhenTerminate().Subscribe(_ => ActorTerminate());
    }

    public InputModel InputModel => _inputModel;
    public IUnityModel Model => _model;
    public Zenject.DiContainer Container => _container;
    
    public bool IsFirstAdd { get { return _actorModel.IsFirstAdd; } set { _actorModel.IsFirstAdd = value; }}
    public IReadOnlyReactiveProperty<bool> IsTransform => _actorModel.IsTransformation;
    public bool IsLoad => _actorModel.IsLoaded;
    
    public IUnit ActorUnit
    {
        get { return _unit; }
        set
        {
            // Reassigning the same unit returns early, so the handler is never attached twice.
            if (ReferenceEquals(value, _unit))
            {
                return;
            }
            
            // The old unit's handler is removed before the switch, so that unit stops driving this
            // actor.
            if (_unit != null)
            {
                _unit.Abilities.AbilityChanged -= OnAbilChanged;
            }
            
            _unit = value;
            
            if (_unit != null)
            {
                _unit.Abilities.AbilityChanged += OnAbilChanged;
            }
        }
    }

    /// <summary>
    /// Casts the load signal to this actor and shares one upstream subscription among concurrent
    /// subscribers.
    /// </summary>
    public IObservable<IActor> ObserveLoaded() => _actorModel.ObserveLoaded().Select(_ => (IActor)this).Publish().RefCount();

    public virtual bool Initialize(Vector3 initPos, float initRotY, bool isSyncLoad = false)
    {
        _modelDataSetter.SetModelData(initPos, initRotY, isSyncLoad);
        return true;
    }

    /// <summary>
    /// Fills the unit from the account record, then loads with isSyncLoad forced to true. ActorUnit
    /// must be non-null here.
    /// </summary>
    public bool Initialize(Model.Account.CharacterSimpleModel modelInfo, Vector3 initPos, float initRotY)
    {
        UnitInit(modelInfo, initPos, initRotY);
        return Initialize(initPos, initRotY, true);
    }

    private void UnitInit(Model.Account.CharacterSimpleModel modelInfo, Vector3 initPos, float initRotY)
    {
        _unit.UnitType = UNIT_TYPE.PC;
        _unit.Quid = modelInfo.QUID;
        _unit.Name = modelInfo.Name;
        _unit.ClassNo = modelInfo.ClassNo;
        _unit.Level = (short)modelInfo.Level;
        // Current and destination pose are both set to the initial pose, so the destination
        // matches the spawn point.
        _unit.CurrMapPos = initPos;
        _unit.CurrMapDir = initRotY;
        _unit.DestMapPos = initPos;
        _unit.DestMapDir = initRotY;
    }

    /// <summary>
    /// Only requests termination; ActorTerminate runs later, when ActorModel raises its terminate
    /// signal.
    /// </summary>
    public virtual void Terminate(float terminateTime = 1.0f) => _actorModel.Terminate(terminateTime);

    private void ActorTerminate()
    {
        // Setting null goes through the setter, which unhooks the ability handler.
        ActorUnit = null;
        _disposeTerminate.SafeDispose();
    }

    #region callback function
    protected virtual void OnAbilChanged(object sender, AbilityChangedEventArgs e)
    {
        switch (e.AbilityId)
        {
            case ABIL_TYPE.HP:
                // Revival fires only when HP leaves exactly zero. 0 to 150 revives, 10 to 150 does
                // not, and 150 to 0 does nothing.
                if (e.GetPrevValue() == 0 && 0 < e.GetNewValue())
                {
                    _inputModel.Revival();
                }
                break;
        }
    }
    #endregion

    #region extra function
    public void TakeHit(GameObject hitEffect)
    {
        // Unity's null check also counts a destroyed GameObject as null, so no sound plays for a
        // missing or destroyed model.
        if (_model.GameObject != null)
        {
            _soundPlayer.Play(hitEffect, _model.GameObject.transform);
        }
    }
    #endregion
    
    /// <summary>
    /// Disposes only the initializer; termination is handled separately through Terminate.
    /// </summary>
    public void Dispose()
    {
        _actorInitializer.Dispose();
    }

    public virtual ActorType ActorType => _actorModel.ActorType;
}
