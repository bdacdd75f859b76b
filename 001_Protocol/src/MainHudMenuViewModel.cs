using UniRx;

// The main HUD menu; MenuVisible tells whether it is open, OnClickContents carries the screen a
// button asks for.
public class MainHudMenuViewModel : ViewModel
{
    public MainHudMenuViewModel()
    {
        MenuVisible = Visible.Select(e => e.Visible).ToReadOnlyReactiveProperty(IsVisible);
    }

    public IReadOnlyReactiveProperty<bool> MenuVisible { get; private set; }

    public ReactiveCommand<CONTENTS_TYPE> OnClickContents { get; } = new ReactiveCommand<CONTENTS_TYPE>();
}
