using System;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The exp panel shown while the main actor is at a campfire: visible from the contact on, faded
/// out when it ends. It shows the unit's exp within its level out of the level's need, as the
/// level-up table gives them.
/// </summary>
public class CampFireExpViewModel : ViewModel, ICampFireExpViewModelSetter, IDisposable
{
    private readonly IUnit _unit;
    private readonly DefLevelUp _defLevelUp;
    private readonly ReactiveCommand _whenVisibleFalseSmooth = new ReactiveCommand();
    private readonly ReactiveCommand<Unit> _onFinishVisibleFalseSmooth = new ReactiveCommand<Unit>();
    private readonly ReactiveProperty<int> _currentExp = new ReactiveProperty<int>();
    private readonly ReactiveProperty<int> _maxExp = new ReactiveProperty<int>();
    private readonly ReactiveProperty<float> _progressValue = new ReactiveProperty<float>();
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public CampFireExpViewModel(CampFireModel campFireModel, [Inject(Id = "MAIN")] IUnit unit, DefLevelUp defLevelUp)
    {
        _unit = unit;
        _defLevelUp = defLevelUp;
        campFireModel.ContactObjectId.Subscribe(id =>
        {
            if (id != 0) SetVisible(true);
            else if (IsVisible) _whenVisibleFalseSmooth.Execute();
        }).AddTo(_disposables);
        _onFinishVisibleFalseSmooth.Subscribe(_ => SetVisible(false)).AddTo(_disposables);
        unit.ExpProperty.Subscribe(_ => UpdateExp()).AddTo(_disposables);
        unit.WhenLevelUp().Subscribe(_ => UpdateExp()).AddTo(_disposables);
    }

    public IObservable<Unit> WhenVisibleFalseSmooth() => _whenVisibleFalseSmooth;
    public IReactiveCommand<Unit> OnFinishVisibleFalseSmooth() => _onFinishVisibleFalseSmooth;
    public IReadOnlyReactiveProperty<int> CurrentExp() => _currentExp;
    public IReadOnlyReactiveProperty<int> MaxExp() => _maxExp;
    public IReadOnlyReactiveProperty<float> ProgressValue() => _progressValue;

    // With no row for the level, the panel reads zero.
    private void UpdateExp()
    {
        DefLevelUp.Data levelData;
        var found = _defLevelUp.TryGetValue(_unit.Level, out levelData);
        _currentExp.Value = found ? (int)(_unit.Exp - levelData.TOTAL_EXP) : 0;
        _maxExp.Value = found ? (int)levelData.NEED_EXP : 0;
        _progressValue.Value = _maxExp.Value == 0 ? 0f : Mathf.Clamp01((float)_currentExp.Value / _maxExp.Value);
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
