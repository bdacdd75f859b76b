using System;
using UniRx;

// Entry condition text of a dungeon difficulty: empty once the unit's level reaches the dungeon's.
public class DailyDungeonDifficultViewModel
{
    public static ReadOnlyReactiveProperty<string> GetentryConditionMessageLocal(IUnit unit, IDungeonData defData, IObservable<short> whenLocalize)
    {
        IConditionString condition = new LevelConditionString();
        return whenLocalize.StartWith(unit.Level)
            .Select(level => level >= defData.Req_Level ? string.Empty : condition.GetConditionString(defData.Req_Level))
            .ToReadOnlyReactiveProperty();
    }
}
