/*
 * Holds the bottom HUD's reactive state: a chat-input-selected flag, a chat-visible flag that
 * starts true, a chat click command, and commands for slot-cell releases, money gains and
 * experience gains. It exposes this state through two explicitly implemented interfaces.
 * IBottomHudMenuViewModel gives read-only access to the chat-input flag and the chat click stream.
 * IBottomHudMenuViewModelSetter gives writable access to everything, plus chat messages and chat
 * type read from the injected chat model. Dispose releases each reactive object created here.
 */
using System;
using UniRx;

public class BottomHudMenuViewModel : ViewModel, IBottomHudMenuViewModelSetter
{
    readonly IChatModel _chatModel;

    /// <summary>
    /// Both interfaces return this same instance, so a value written through the setter side
    /// reaches subscribers on the read-only side.
    /// </summary>
    readonly ReactiveProperty<bool> _chatInputSelected = new ReactiveProperty<bool>(false);
    readonly ReactiveProperty<bool> _visibleChat = new ReactiveProperty<bool>(true);
    readonly ReactiveCommand _onClickChat = new ReactiveCommand();

    /// <summary>
    /// _onReleaseSlotCell is the incoming release, and _whenReleaseSlotCell is the same cell index
    /// re-issued by BottomHudMenuViewModelController.
    /// </summary>
    readonly ReactiveCommand<int> _onReleaseSlotCell = new ReactiveCommand<int>();
    readonly ReactiveCommand<long> _whenGetMoney = new ReactiveCommand<long>();
    readonly ReactiveCommand<long> _whenGetExp = new ReactiveCommand<long>();
    readonly ReactiveCommand<int> _whenReleaseSlotCell = new ReactiveCommand<int>();

    public BottomHudMenuViewModel(IChatModel chatModel)
    {
        _chatModel = chatModel;
    }

    IReadOnlyReactiveProperty<bool> IBottomHudMenuViewModel.ChatInputSelected
    {
        get { return _chatInputSelected; }
    }
    IObservable<Unit> IBottomHudMenuViewModel.OnClickChat()
    {
        return _onClickChat;
    }

    /// <summary>
    /// Read from the chat model on every access; this class stores no chat messages or chat type of
    /// its own.
    /// </summary>
    IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> IBottomHudMenuViewModelSetter.ChatMessages
    {
        get { return _chatModel.ChatMessages; }
    }
    IReadOnlyReactiveProperty<Protocol.CHAT_TYPE> IBottomHudMenuViewModelSetter.ChatType
    {
        get { return _chatModel.ChatType; }
    }

    IReactiveProperty<bool> IBottomHudMenuViewModelSetter.ChatInputSelected
    {
        get { return _chatInputSelected; }
    }

    IReactiveProperty<bool> IBottomHudMenuViewModelSetter.VisibleChat
    {
        get { return _visibleChat; }
    }

    IReactiveCommand<int> IBottomHudMenuViewModelSetter.OnReleaseSlotCell
    {
        get { return _onReleaseSlotCell; }
    }
    IReactiveCommand<long> IBottomHudMenuViewModelSetter.WhenGetMoney
    {
        get { return _whenGetMoney; }
    }
    IReactiveCommand<long> IBottomHudMenuViewModelSetter.WhenGetExp
    {
        get { return _whenGetExp; }
    }
    IReactiveCommand<int> IBottomHudMenuViewModelSetter.WhenReleaseSlotCell
    {
        get { return _whenReleaseSlotCell; }
    }

    IReactiveCommand<Unit> IBottomHudMenuViewModelSetter.OnClickChat()
    {
        return _onClickChat;
    }

    /// <summary>
    /// Left empty because the wiring happens in BottomHudMenuViewModelController's own frame hooks.
    /// </summary>
    protected override void OnFrameLoaded()
    {
    }
    protected override void OnFrameUnloaded()
    {
    }

    /// <summary>
    /// _chatModel is injected and is not disposed here.
    /// </summary>
    public void Dispose()
    {
        _chatInputSelected.Dispose();
        _visibleChat.Dispose();
        _onClickChat.Dispose();

        _onReleaseSlotCell.Dispose();
        _whenGetMoney.Dispose();
        _whenGetExp.Dispose();
        _whenReleaseSlotCell.Dispose();
    }
}
