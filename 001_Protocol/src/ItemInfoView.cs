// The item info panel's parts: which sections it shows, and the count control's parameters.
public class ItemInfoView
{
    public enum Type
    {
        ItemPortrait,
        EquipItemPortrait,
        CommonMainProperty,
        EquipMainProperty,
        EquipSubProperty,
        Explain,
        ButtonUnequip,
        ButtonCollection,
    }

    public class CountControlComponent
    {
        public class CountControlParams
        {
        }
    }
}
