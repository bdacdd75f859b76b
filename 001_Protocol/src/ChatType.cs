/// <summary>
/// Ten chat channels and lists, valued from zero upward in declaration order.
/// </summary>
public enum ChatType
{
    World, Map, Guild, Party, Whisper, System, GM, FriendList, GuildList, PartyList
}
