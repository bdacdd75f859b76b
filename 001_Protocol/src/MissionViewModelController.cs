using UniRx;
using Zenject;

/// <summary>
/// Shows the quest tracker when the map starts, and has the quest picked there take its next step
/// (a dungeon entry, a transform or a flight to confirm) once the selection stands.
/// </summary>
public class MissionViewModelController : ViewController<IMissionViewModelSetter>, IInitializable
{
    public MissionViewModelController(IMissionViewModelSetter model, IMissionViewModel picks, [Inject(Id = "MAIN")] QuestModel questModel, QuestController questController) : base(model)
    {
        // A pick of the quest already selected leaves the selection as it is, so it takes its next step from here
        // (a contact quest met since then shows its NPC's dialogue). Built before SelectedQuestController, this sees
        // the selection as it stood before the pick.
        picks.SelectedQuestID.Where(id => id != 0 && id == questModel.SelectQuestId.Value).Subscribe(_ => questController.DoneSelectedQuest()).AddTo(GetDisposable());
        questModel.SelectQuestId.Where(id => id != 0).Subscribe(_ => questController.DoneSelectedQuest()).AddTo(GetDisposable());
    }

    public void Initialize()
    {
        Model.SetVisible(true, false);
    }
}
