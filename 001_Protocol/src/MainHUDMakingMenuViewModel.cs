using UniRx;

// The making menu and the contents it has open.
public class MainHUDMakingMenuViewModel : ViewModel
{
    public ReactiveProperty<CONTENTS_TYPE> CurrentMenuContentsType { get; } = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);
}
