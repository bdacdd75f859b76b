/*
 * Base of an actor's action controllers. The constructor hooks the input model's property changes
 * and its default attack index, and the actor model's termination disposes the controller.
 * Subclasses supply the motion for each attack index and the reaction to each input change.
 */
using System;
using System.ComponentModel;
using UniRx;
using UnityEngine;

// Plays an actor's action animations from its input model: the default attack combo and the reactions a subclass handles.
public abstract class ActionController : IActorController, IDisposable
{
    protected readonly InputModel _inputModel;
    protected readonly IUnit _unit;
    protected IUnityModel UnityModel { get; }
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected ActionController(IUnit unit, InputModel inputModel, IUnityModel uModel, IActorResources actorResources, ActorModel actorModel,
        DefSkillTable defSkillTable, DefMapTable defMapTable)
    {
        _unit = unit;
        _inputModel = inputModel;
        UnityModel = uModel;
        inputModel.PropertyChanged += OnInputModelChanged;
        // Index 0 is skipped, so only positive indexes reach SetDefaultAttackMotion.
        inputModel.CurrentDefaultAttackIndex.Where(i => i > 0).Subscribe(SetDefaultAttackMotion).AddTo(_disposables);
        actorModel.WhenTerminate().Subscribe(_ => Dispose()).AddTo(_disposables);
    }

    public abstract void SetDefaultAttackMotion(int motionIndex);
    protected abstract void OnInputModelChanged(object sender, PropertyChangedEventArgs e);

    public void Dispose()
    {
        // This handler is not in the disposables, so it has to be removed here by hand.
        _inputModel.PropertyChanged -= OnInputModelChanged;
        _disposables.Dispose();
    }
}
