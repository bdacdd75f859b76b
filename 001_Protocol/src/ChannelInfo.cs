/// <summary>
/// One channel: its number, counted from 1 when filled from settings, and its name.
/// </summary>
public class ChannelInfo
{
    public int No;
    public string Name;
}
