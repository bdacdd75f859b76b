/*
 * Builds the macro list at construction from PlayerPrefs, one string per slot, and keeps it in
 * step through the update-macro command, which writes a slot to prefs and then to the collection.
 * Chat messages are read straight from the injected chat model. The send and exit commands only
 * pass values on to their subscribers and are disposed with the view model.
 */
using System;
using UniRx;

// The chat panel's state: the quick-message macros, kept in the player's prefs, the messages from the chat model, and the text sent.
public class ChatViewModel : ViewModel, IChatViewModel, IChatViewModelSetter, IDisposable
{
    public const int MacroCount = 5;
    const string MacroPrefsKey = "ChatMacro";

    readonly IChatModel _chatModel;
    readonly ReactiveCollection<string> _macro;
    readonly ReactiveCommand<Tuple<int, string>> _onUpdateMacro = new ReactiveCommand<Tuple<int, string>>();
    readonly ReactiveCommand _onClickExit = new ReactiveCommand();
    readonly ReactiveCommand<string> _onSend = new ReactiveCommand<string>();

    public ChatViewModel(IChatModel chatModel)
    {
        _chatModel = chatModel;
        _macro = new ReactiveCollection<string>();
        // Slot i reads key ChatMacro+i, so slot 2 reads ChatMacro2; a missing key yields an empty
        // string, so there are MacroCount entries from the start.
        for (var i = 0; i < MacroCount; i++) _macro.Add(UnityEngine.PlayerPrefs.GetString(MacroPrefsKey + i, string.Empty));
        // An index outside 0 to Count-1, such as 7, is dropped without touching prefs or the list.
        _onUpdateMacro.Where(e => e.Item1 >= 0 && e.Item1 < _macro.Count).Subscribe(e =>
        {
            UnityEngine.PlayerPrefs.SetString(MacroPrefsKey + e.Item1, e.Item2);
            _macro[e.Item1] = e.Item2;
        });
    }

    public IReadOnlyReactiveCollection<string> Macro { get { return _macro; } }
    public IReactiveCommand<Tuple<int, string>> OnUpdateMacro() { return _onUpdateMacro; }
    public IReadOnlyReactiveCollection<Protocol.ChatMessage.Nfy_> ChatMessages { get { return _chatModel.ChatMessages; } }

    public IReactiveCommand<string> OnSend() { return _onSend; }

    public ReactiveCommand ClickExit { get { return _onClickExit; } }
    public IObservable<Unit> OnClickExit() { return _onClickExit; }

    public void Dispose()
    {
        _onUpdateMacro.Dispose();
        _onClickExit.Dispose();
        _onSend.Dispose();
    }
}
