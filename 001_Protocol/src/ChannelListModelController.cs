using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

/// <summary>
/// The channel popup's part: fills the channels from the settings' "channels" entry (names split by
/// commas, numbered from 1) and selects the first, then takes a channel's choice and the close.
/// </summary>
public class ChannelListModelController : IDisposable
{
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public ChannelListModelController(Model.ChannelList channelList, [Inject(Id = "Settings")] Dictionary<string, string> settings)
    {
        if (channelList.List.Count == 0 && settings.TryGetValue("channels", out var channels))
        {
            channelList.List.AddRange(channels.Split(',').Select((name, index) => new ChannelInfo { No = index + 1, Name = name.Trim() }));
            channelList.SelectedChannelInfo.Value = channelList.List.FirstOrDefault();
            channelList.WhenRefreshChannelList.Execute(true);
        }

        channelList.OnClickChangeChnnel.Subscribe(no =>
        {
            channelList.SelectedChannelInfo.Value = channelList.List.FirstOrDefault(e => e.No == no) ?? channelList.SelectedChannelInfo.Value;
            channelList.Visible.Value = false;
        }).AddTo(_disposables);
        channelList.OnClickButtonClose.Subscribe(_ => channelList.Visible.Value = false).AddTo(_disposables);
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
