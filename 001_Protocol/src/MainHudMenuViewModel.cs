using UniRx;

// The main HUD menu; MenuVisible tells whether it is open.
public class MainHudMenuViewModel : ViewModel
{
    public MainHudMenuViewModel()
    {
        MenuVisible = Visible.Select(e => e.Visible).ToReadOnlyReactiveProperty(IsVisible);
    }

    public IReadOnlyReactiveProperty<bool> MenuVisible { get; private set; }
}
