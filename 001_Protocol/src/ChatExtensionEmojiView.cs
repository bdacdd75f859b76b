/*
 * The constructor builds the cells once: the toggle stream shows or hides the scroll view. Each
 * symbol of the prefab's bitmap font gets a cell labelled with its sequence, and a click emits
 * that sequence on Output. Dispose ends the subscriptions but leaves the cells.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

// The chat panel's emoji tab: one cell per symbol of the emoji font; a tap outputs the symbol's sequence.
public class ChatExtensionEmojiView : IDisposable
{
    public class Factory : Factory<IObservable<bool>, UIWidget, UIScrollView, UIGrid, ChatExtensionEmojiView>
    {
    }

    readonly ReactiveCommand<string> _output = new ReactiveCommand<string>();
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public ChatExtensionEmojiView(IObservable<bool> toggleStream, UIWidget emojiPrefab, UIScrollView scrollView, UIGrid grid)
    {
        toggleStream.Subscribe(scrollView.gameObject.SetActive).AddTo(_disposables);
        // A prefab that is not a UILabel, or has no bitmap font, gives no cells, but the grid is
        // still repositioned.
        var font = emojiPrefab is UILabel ? ((UILabel)emojiPrefab).bitmapFont : null;
        if (font != null)
            foreach (var symbol in font.symbols)
            {
                var cell = NGUITools.AddChild(grid.gameObject, emojiPrefab.gameObject);
                // A cell is named by the grid's child count after it is added, so in an empty grid
                // the names run 1, 2, 3.
                cell.name = grid.transform.childCount.ToString();
                cell.SetActive(true);
                // Each click sends the sequence captured here for its own cell.
                var sequence = symbol.sequence;
                cell.GetComponent<UILabel>().text = sequence;
                cell.GetComponent<UIWidget>().OnClickAsObservable().Subscribe(_ => _output.Execute(sequence)).AddTo(_disposables);
            }
        // The grid is laid out and the scroll reset only after all cells are added.
        grid.Reposition();
        scrollView.ResetPosition();
    }

    public IObservable<string> Output { get { return _output; } }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
