using System;
using UniRx;

public interface IChatViewModelSetter
{
    IReadOnlyReactiveCollection<string> Macro { get; }
    IReactiveCommand<Tuple<int, string>> OnUpdateMacro();
    IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages { get; }
}
