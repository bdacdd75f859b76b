using UniRx;

// The equipment set bonus panel: the category it lists and the bonus now active in each category.
public class SetItemEffectViewModel : ViewModel
{
    public ReactiveProperty<Protocol.EQUIP_SET_CATEGORY> Category { get; } = new ReactiveProperty<Protocol.EQUIP_SET_CATEGORY>(Protocol.EQUIP_SET_CATEGORY.NONE);
    public ReactiveProperty<string> SetItemLvName { get; } = new ReactiveProperty<string>(string.Empty);
    public ReactiveProperty<string> SetItemEquipNeedLvName { get; } = new ReactiveProperty<string>(string.Empty);
}
