// The item menu's craft panel; the item menu hides it on every contents change.
public class MainHUDItemMenuCraftViewModel : ViewModel
{
}
