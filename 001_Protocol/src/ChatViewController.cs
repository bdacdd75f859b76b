using System;
using System.Collections.Generic;
using Protocol;
using UniRx;
using Zenject;

/// <summary>
/// Shows the chat panel when the map starts and when the bottom bar's chat is clicked, and hides
/// it on exit; sends a text that is not empty as the map's chat request; and shows each message
/// that arrives as its speaker's bubble on the name panel for a while.
/// </summary>
public class ChatViewController : ViewController<IChatViewModelSetter>, IInitializable
{
    static readonly TimeSpan BubbleTime = TimeSpan.FromSeconds(5);

    readonly IActorResources _actorResources;
    readonly Dictionary<long, IDisposable> _bubbleTimers = new Dictionary<long, IDisposable>();

    public ChatViewController(IChatViewModelSetter model, IMessageDispatcher messageDispatcher, [Inject(Id = "MAIN")] IUnit unit,
        IActorResources actorResources, [InjectOptional] IBottomHudMenuViewModel bottomHudMenuViewModel) : base(model)
    {
        _actorResources = actorResources;
        model.OnSend().Where(text => !string.IsNullOrWhiteSpace(text)).Subscribe(text =>
        {
            var contents = new Protocol.ChatMessage.Contents_ { _eChatType = CHAT_TYPE.MAP, _strContents = text };
            messageDispatcher.SendMessage(unit.Quid, STREAM_TYPE.REQ_CHAT, ref contents);
        }).AddTo(GetDisposable());
        model.ClickExit.Subscribe(_ => model.SetVisible(false)).AddTo(GetDisposable());
        if (bottomHudMenuViewModel != null)
            bottomHudMenuViewModel.OnClickChat().Subscribe(_ => model.SetVisible(true)).AddTo(GetDisposable());
        model.ChatMessages.ObserveAdd().Subscribe(e => ShowBubble(e.Value)).AddTo(GetDisposable());
    }

    public void Initialize()
    {
        Model.SetVisible(true, false);
    }

    void ShowBubble(Protocol.ChatMessage.Nfy_ message)
    {
        IActor speaker;
        if (!_actorResources.TryFind(message._kSenderIDX, out speaker))
            return;
        var namePanel = speaker.Container.TryResolve<INamePanelModelSetter>();
        if (namePanel == null)
            return;
        namePanel.ActiveChat.Execute(message._kChatContents._strContents);
        IDisposable timer;
        if (_bubbleTimers.TryGetValue(message._kSenderIDX, out timer))
            timer.Dispose();
        _bubbleTimers[message._kSenderIDX] = Observable.Timer(BubbleTime).Subscribe(_ => namePanel.InactiveChat.Execute(Unit.Default));
    }

    public override void Dispose()
    {
        base.Dispose();
        foreach (var timer in _bubbleTimers.Values)
            timer.Dispose();
    }
}
