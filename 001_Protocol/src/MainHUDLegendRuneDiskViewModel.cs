using UniRx;

// The rune disk panel: the category and rune disk skill it shows, and its bloom button's clicks.
public class MainHUDLegendRuneDiskViewModel : ViewModel, IContentsViewModel
{
    private readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.RUNE_DISK };

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }
    public ReactiveProperty<Protocol.SKILL_CATEGORY> SelectCategory { get; } = new ReactiveProperty<Protocol.SKILL_CATEGORY>(Protocol.SKILL_CATEGORY.NONE);
    public ReactiveProperty<int> SelectRuneDiskItem { get; } = new ReactiveProperty<int>(0);
    public ReactiveCommand OnClickBloom { get; } = new ReactiveCommand();
}
