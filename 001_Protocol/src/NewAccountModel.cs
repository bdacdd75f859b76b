/// <summary>
/// Pairs an account link site with its access token.
/// </summary>
public class NewAccountModel
{
    public AccountLinkedSite LinkedSite { get; set; }
    public string AccessToken { get; set; }
}
