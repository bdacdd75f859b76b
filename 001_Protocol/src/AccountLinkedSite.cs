/// <summary>
/// The sites an account can be linked to; None means no link.
/// </summary>
public enum AccountLinkedSite
{
    None, Facebook, Twitter
}
