// The keys of the unit's encrypted player settings; the encrypting store itself is not written (it would decode
// what the game hides).
public class UnitPlayerPrefsController
{
    public enum UnitPlayerPrefsType
    {
        IsHideConfirmBuyGachaShopItem,
    }
}
