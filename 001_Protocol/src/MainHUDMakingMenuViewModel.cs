using UniRx;

// The making menu and the contents it has open; OnClickCraft opens its craft panel, OnClickBook
// the item book.
public class MainHUDMakingMenuViewModel : ViewModel
{
    public ReactiveProperty<CONTENTS_TYPE> CurrentMenuContentsType { get; } = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);

    public ReactiveCommand OnClickCraft { get; } = new ReactiveCommand();

    public ReactiveCommand OnClickBook { get; } = new ReactiveCommand();
}
