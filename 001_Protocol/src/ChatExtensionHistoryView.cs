/*
 * The grid's children at construction are the fixed slots. Each time the toggle turns on, they are
 * filled with the latest messages, and shown records each child's text. A click on a filled child
 * emits that text on Output.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

// The chat panel's history tab: the latest chat messages, newest first, one per grid child; a tap outputs its text.
public class ChatExtensionHistoryView : IDisposable
{
    public class Factory : Factory<IObservable<bool>, UIGrid, ChatExtensionHistoryView>
    {
    }

    readonly ReactiveCommand<string> _output = new ReactiveCommand<string>();
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public ChatExtensionHistoryView(IObservable<bool> toggleStream, UIGrid historyGrid, IChatViewModelSetter chatViewModel)
    {
        var children = historyGrid.GetChildList();
        var shown = new string[children.Count];
        // The show and hide subscription comes first, so the grid is active before the refresh
        // below fills it.
        toggleStream.Subscribe(historyGrid.gameObject.SetActive).AddTo(_disposables);
        toggleStream.Where(b => b).Subscribe(_ =>
        {
            // Reverse then Take gives newest first: five messages and three children show messages
            // 5, 4 and 3.
            var latest = chatViewModel.ChatMessages.Reverse().Take(children.Count).Select(m => m._kChatContents._strContents).ToList();
            for (var i = 0; i < children.Count; i++)
            {
                // Children beyond the message count get null and are hidden.
                shown[i] = i < latest.Count ? latest[i] : null;
                children[i].gameObject.SetActive(shown[i] != null);
                if (shown[i] != null) ChatExtensionView.GetChatMessage(children[i]).ProcessMessage(shown[i], true);
            }
        }).AddTo(_disposables);
        // The Select index ties each click stream to its child. shown is read at click time, so
        // the click sends the text from the last refresh, and hidden children send nothing.
        children.Select((child, idx) => child.OnClickAsObservable().Where(_ => shown[idx] != null).Select(_ => shown[idx]))
            .Merge()
            .Subscribe(m => _output.Execute(m))
            .AddTo(_disposables);
    }

    public IObservable<string> Output { get { return _output; } }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
