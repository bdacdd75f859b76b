/*
 * Runs the macro tab of the chat extension panel. It shows the grid while the tab toggle is on and
 * writes each stored macro onto one row of the grid. A row can be clicked to send its macro, or
 * edited in place. Each submitted edit goes to the view model with the row's index, and a replaced
 * macro in the view model's list is written back onto the matching row.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Zenject;

public class ChatExtensionMacroView : IDisposable
{
    public class Factory : Factory<IObservable<bool>, UIGrid, ChatExtensionMacroView>
    {
    }

    /// <summary>
    /// Emits the text of a macro whose row button was clicked; consumers only see it through
    /// Output.
    /// </summary>
    private readonly ReactiveCommand<string> _output;
    public IObservable<string> Output => _output;

    private readonly CompositeDisposable _disposables;

    public ChatExtensionMacroView(IObservable<bool> toggleStream, UIGrid macroGrid, IChatViewModelSetter chatViewModel)
    {
        _output = new ReactiveCommand<string>();

        _disposables = new CompositeDisposable();
        toggleStream.Subscribe(macroGrid.gameObject.SetActive).AddTo(_disposables);

        // Return plus ToReactiveProperty replays one snapshot of the grid's children to each of
        // the four subscriptions below, so rows added to the grid later get no handlers. Each row
        // pairs the button with its ChatMessage and its EditWidget input.
        var inputProperty = Observable.Return(macroGrid.GetChildList())
            .Select(list => list.Select(child => new { Base = child, ChatMessage = ChatExtensionView.GetChatMessage(child), Input = GetInput(child) }))
            .ToReactiveProperty();

        // ChatInput上のメッセージとチャットボタン上のChatMessageのメッセージを同期させる
        inputProperty
            .SelectMany(list => list.Take(chatViewModel.Macro.Count).Select((e, idx) => new { Macro = chatViewModel.Macro[idx], Input = e.Input, ChatMessage = e.ChatMessage }))
            .Subscribe(e =>
            {
                // Take limits this to rows that have a macro. For example, five rows and three
                // macros fill only the first three rows. The edit label stays hidden until the row
                // is clicked for editing.
                e.Input.label.text = e.Macro;
                e.Input.label.gameObject.SetActive(false);
                e.ChatMessage.ProcessMessage(e.Macro, true);
            })
            .AddTo(_disposables);

        // チャットボタンが押されたストリーム
        inputProperty
            .SelectMany(list => Observable.Merge(list.Select((e, idx) => e.Base.OnClickAsObservable().Where(_ => idx < chatViewModel.Macro.Count).Select(_ => chatViewModel.Macro[idx]))))
            .SubscribeToCommand(_output)
            .AddTo(_disposables);

        // ChatInputが押されたストリーム
        inputProperty
            .SelectMany(list => Observable.Merge(list.Select((e, idx) => e.Input.OnClickAsObservable().Where(_ => idx < chatViewModel.Macro.Count).Select(_ => new { Macro = chatViewModel.Macro[idx], Input = e.Input, ChatMessage = e.ChatMessage }))))
            .Subscribe(e =>
            {
                // Both click streams check the index and read the macro at click time, so rows
                // beyond the macro count stay silent and a replaced macro is read fresh. Here the
                // row switches to edit mode: the input holds the macro and the rendered message is
                // hidden.
                e.Input.value = e.Macro;
                e.Input.label.gameObject.SetActive(true);
                e.ChatMessage.gameObject.SetActive(false);
            })
            .AddTo(_disposables);

        // Inputに入力され、次の行に移ったらメッセージを更新
        inputProperty
            .SelectMany(list => Observable.Merge(list.Select((e, idx) => e.Input.OnSubmitAsObservable().Select(submit => new { Submit = Tuple.Create(idx, submit), Input = e.Input, ChatMessage = e.ChatMessage }))))
            .Subscribe(e =>
            {
                // Submit has no index check. It restores the rendered message and hands the row
                // index and the submitted text to the view model's update command.
                e.Input.label.gameObject.SetActive(false);
                e.ChatMessage.gameObject.SetActive(true);

                chatViewModel.OnUpdateMacro().Execute(e.Submit);
            })
            .AddTo(_disposables);

        // マクロが更新されたら変更
        chatViewModel.Macro.ObserveReplace()
            .Select(r => new
            {
                Macro = r.NewValue,
                Input = GetInput(macroGrid.GetChild(r.Index)),
                ChatMessage = ChatExtensionView.GetChatMessage(macroGrid.GetChild(r.Index))
            })
            .Subscribe(e =>
            {
                // The row is looked up by the replaced index at that moment, so the index must
                // match an existing grid child.
                e.ChatMessage.ProcessMessage(e.Macro, true);
                e.Input.label.text = e.Macro;
            })
            .AddTo(_disposables);
    }

    UIInput GetInput(Transform tr)
    {
        // Each row needs a child named EditWidget that carries a UIInput.
        return tr.Find("EditWidget").GetComponent<UIInput>();
    }

    public void Dispose()
    {
        // Ends every subscription made in the constructor, including the one that shows and hides
        // the grid.
        _disposables.Dispose();
    }
}
