// Shows or hides the action button set; ActionViewsVisibleController drives it from the unit's stance.
public class ActionViewModel : ViewModel
{
}
