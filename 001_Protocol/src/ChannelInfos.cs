/*
 * Keeps the channel list and the selected channel as a reactive property.
 */
using System.Collections.Generic;
using UniRx;

public class ChannelInfos
{
    public List<ChannelInfo> ChannelList { get; } = new List<ChannelInfo>();
    public ReactiveProperty<ChannelInfo> SelectedChannel { get; } = new ReactiveProperty<ChannelInfo>();
}
