/*
 * Wraps one dungeon definition and the main unit for a difficulty entry. It obtains its entry
 * condition message from a helper on DailyDungeonDifficultViewModel, passing that helper its
 * localize trigger. Each OnLocalize call pushes the main unit's current level into that trigger.
 */
using Protocol;
using Zenject;
using UnityEngine;
using UniRx;

public class PartyDungeonDifficultViewModel : IDungeonDifficultViewModel
{
    private readonly IDungeonData _defData;
    private readonly IUnit _mainUnit;
    private readonly ReactiveCommand<short> _whenLocalize = new ReactiveCommand<short>();
    private UniRx.ReadOnlyReactiveProperty<string> _entryConditionMessageLocal;
    

    /// <summary>
    /// The unit is injected under the "MAIN" id. SetData runs in the constructor, so
    /// EntryConditionMessage is set by the time construction finishes.
    /// </summary>
    public PartyDungeonDifficultViewModel([Inject(Id = "MAIN")] IUnit maiUnit, IDungeonData defData)
    {
        _mainUnit = maiUnit;
        _defData = defData;
        SetData();
    }

    public IDungeonData DefData
    {
        get { return _defData; }
    }

    public IReadOnlyReactiveProperty<string> EntryConditionMessage
    {
        get { return _entryConditionMessageLocal; }
    }

    public IReactiveProperty<CLEAR_RESULT_GRADE> ClearResult
    {
        get;
        private set;
    }

    private void SetData()
    {
        _entryConditionMessageLocal = DailyDungeonDifficultViewModel.GetentryConditionMessageLocal(_mainUnit, _defData,
            _whenLocalize);
    }

    public void OnLocalize()
    {
        
        // The level is read at call time, so each localize pass uses the unit's current level.
        _whenLocalize.Execute(_mainUnit.Level);
    }
}
