/*
 * The chat screen's writable side: macro texts updated by index through a command, the messages, a
 * send command carrying text, the exit command and visibility.
 */
using System;
using UniRx;

public interface IChatViewModelSetter
{
    IReadOnlyReactiveCollection<string> Macro { get; }
    IReactiveCommand<Tuple<int, string>> OnUpdateMacro();
    IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages { get; }
    IReactiveCommand<string> OnSend();
    ReactiveCommand ClickExit { get; }
    void SetVisible(bool visible, bool isTween = true);
}
