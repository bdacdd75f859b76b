// The item book panel that the item menu's navigator returns to.
public class MainHUDItemMenuBookViewModel : ViewModel
{
}
