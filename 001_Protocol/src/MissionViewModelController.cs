using UniRx;
using Zenject;

/// <summary>
/// Shows the quest tracker when the map starts, and has the quest picked there take its next step
/// (a dungeon entry, a transform or a flight to confirm) once the selection stands.
/// </summary>
public class MissionViewModelController : ViewController<IMissionViewModelSetter>, IInitializable
{
    public MissionViewModelController(IMissionViewModelSetter model, [Inject(Id = "MAIN")] QuestModel questModel, QuestController questController) : base(model)
    {
        questModel.SelectQuestId.Where(id => id != 0).Subscribe(_ => questController.DoneSelectedQuest()).AddTo(GetDisposable());
    }

    public void Initialize()
    {
        Model.SetVisible(true, false);
    }
}
