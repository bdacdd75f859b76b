/*
 * The constructor builds one cell for each gesture row that has a command ID. The first ID is
 * localized to get the command, which is shown in the cell's label and emitted on Output when the
 * cell is clicked. The toggle stream shows or hides the scroll view, and Dispose ends the
 * subscriptions.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

// The chat panel's gesture tab: one cell per gesture; a tap outputs the gesture's chat command.
public class ChatExtensionGestureView : IDisposable
{
    public class Factory : Factory<IObservable<bool>, UIWidget, UIScrollView, UIGrid, ChatExtensionGestureView>
    {
    }

    readonly ReactiveCommand<string> _output = new ReactiveCommand<string>();
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public ChatExtensionGestureView(IObservable<bool> toggleStream, UIWidget gesturePrefab, UIScrollView scrollView, UIGrid grid, DefGesture defGesture)
    {
        toggleStream.Subscribe(scrollView.gameObject.SetActive).AddTo(_disposables);
        foreach (var gesture in defGesture.Values)
        {
            // A gesture with no command IDs gets no cell.
            if (gesture.GestureCommand_LocalizeIDList.Count == 0) continue;
            // Only the first ID is used; any others are ignored here.
            var command = Localization.Get(gesture.GestureCommand_LocalizeIDList[0]);
            var cell = NGUITools.AddChild(grid.gameObject, gesturePrefab.gameObject);
            // Cells are named by the gesture's table index.
            cell.name = gesture.Index.ToString();
            cell.SetActive(true);
            var label = cell.GetComponentInChildren<UILabel>();
            // A cell with no UILabel child is still made and clickable, but its text is left as
            // the prefab's.
            if (label != null) label.text = command;
            cell.GetComponent<UIWidget>().OnClickAsObservable().Subscribe(_ => _output.Execute(command)).AddTo(_disposables);
        }
        grid.Reposition();
        scrollView.ResetPosition();
    }

    public IObservable<string> Output { get { return _output; } }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
