/*
 * InitDependencies resolves the model and ties its Visible flag to the view's visibility. On frame
 * load, the view labels and binds a button for each channel, and binds the selected name and the
 * close button. Frame subscriptions end with the frame.
 */
using UniRx;

/// <summary>
/// The channel popup over Model.ChannelList: a button per channel, the selected channel and the
/// close button.
/// </summary>
public class ChannelListView : UxView
{
    Model.ChannelList _channelList;

    readonly UxElement<UILabel> _selected = new UxElement<UILabel>("Selected");
    readonly UxElement<UIButton> _buttonClose = new UxElement<UIButton>("ButtonClose");

    readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _channelList);
        // This subscription goes into _disposables, not the frame, so it survives frame unloads
        // and ends only at OnTerminate.
        _channelList.Visible.Subscribe(e => Visible = e).AddTo(_disposables);
    }

    protected override void OnFrameLoaded()
    {
        _selected.Link(FrameTransform);
        _buttonClose.Link(FrameTransform);

        foreach (var channel in _channelList.List)
        {
            // Each channel is found under "Channels/" by its number, so channel 2 needs a child
            // "Channels/2" with a "Label" inside.
            var no = channel.No;
            new UxElement<UILabel>("Channels/" + no + "/Label").Link(FrameTransform).text = channel.Name;
            new UxElement<UIButton>("Channels/" + no).Link(FrameTransform).OnClickAsObservable()
                .Subscribe(_ => _channelList.OnClickChangeChnnel.Execute(no)).AddTo(Frame);
        }

        // A null selection shows empty text.
        _channelList.SelectedChannelInfo.Subscribe(e => _selected.Value.text = e == null ? string.Empty : e.Name).AddTo(Frame);
        _buttonClose.Value.OnClickAsObservable().Subscribe(_ => _channelList.OnClickButtonClose.Execute()).AddTo(Frame);
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposables.Dispose();
    }
}
