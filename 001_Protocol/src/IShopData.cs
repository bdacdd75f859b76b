/// <summary>
/// Declares no members; used only as a type.
/// </summary>
public interface IShopData
{
}
