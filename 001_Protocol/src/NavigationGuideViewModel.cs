using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The navigation guide: while the selected quest's destination lies on the unit's map, the spawn
/// point it names there is the guide's target, and the guide shows; Go walks the main actor there
/// along the navigation path.
/// </summary>
public class NavigationGuideViewModel : ViewModel
{
    readonly ReactiveProperty<Vector3> _target = new ReactiveProperty<Vector3>();
    readonly MainActor _mainActor;

    public IReadOnlyReactiveProperty<Vector3> Target { get { return _target; } }

    public NavigationGuideViewModel([Inject(Id = "MAIN")] QuestModel questModel, [Inject(Id = "MAIN")] IUnit unit, MainActor mainActor,
        DefNpcSpawnPoint npcPoints, DefMonsterSpawnPoint monsterPoints, DefObjectSpawnPoint objectPoints)
    {
        _mainActor = mainActor;
        var spawnPoints = new DefSpawnPointBase[] { npcPoints, monsterPoints, objectPoints };
        questModel.SelectQuestId.Subscribe(questID =>
        {
            IQuestInfo quest;
            DefSpawnPointBase.Data point = null;
            var found = questModel.TryGetQuestInfo(questID, out quest) && quest.DestMapIndex == unit.MapNo
                && spawnPoints.Any(table => table.TryFindData(quest.DestPositionIndex, quest.DestMapIndex, out point));
            if (found) _target.Value = point.POS;
            SetVisible(found);
        });
    }

    public void Go()
    {
        var path = new List<Vector3>();
        if (World.CalculatePath(_mainActor.Model.MoveableModel.DestPosition, _target.Value, ref path))
            _mainActor.Container.Resolve<INavigationMoveModel>().SetPoints(path.ToArray());
    }
}
