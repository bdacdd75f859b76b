using UniRx;

// The rune disk panel: the category and rune disk skill it shows.
public class MainHUDLegendRuneDiskViewModel : ViewModel
{
    public ReactiveProperty<Protocol.SKILL_CATEGORY> SelectCategory { get; } = new ReactiveProperty<Protocol.SKILL_CATEGORY>(Protocol.SKILL_CATEGORY.NONE);
    public ReactiveProperty<int> SelectRuneDiskItem { get; } = new ReactiveProperty<int>(0);
}
