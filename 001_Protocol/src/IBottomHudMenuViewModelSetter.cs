/*
 * Writable side of the bottom HUD menu: chat messages and type, settable chat selection and
 * visibility, and slot, money and experience commands; new redeclares two base members with
 * writable types.
 */
using UniRx;

public interface IBottomHudMenuViewModelSetter : IBottomHudMenuViewModel
{
    IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages { get; }
    IReadOnlyReactiveProperty<Protocol.CHAT_TYPE> ChatType { get; }
    new IReactiveProperty<bool> ChatInputSelected { get; }
    IReactiveProperty<bool> VisibleChat { get; }
    IReactiveCommand<int> OnReleaseSlotCell { get; }
    IReactiveCommand<long> WhenGetMoney { get; }
    IReactiveCommand<long> WhenGetExp { get; }
    IReactiveCommand<int> WhenReleaseSlotCell { get; }
    new IReactiveCommand<Unit> OnClickChat();
}
