/// <summary>
/// The mission list's side for its views and controller: a quest picked from the list, and
/// whether the list shows.
/// </summary>
public interface IMissionViewModelSetter
{
    void SelectQuest(int questID);
    void SetVisible(bool visible, bool isTween = true);
}
