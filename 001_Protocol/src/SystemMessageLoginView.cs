using System;
using Model;
using UniRx;

/// <summary>
/// The system messages of SystemMessageService, one at a time in the order they came, each shown
/// in its Text label for a few seconds; hidden when none is left.
/// </summary>
public class SystemMessageLoginView : UxView
{
    static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(3);

    SystemMessageService _systemMessageService;
    IDisposable _whenEnqueued;
    IDisposable _showing;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _systemMessageService);
        _whenEnqueued = _systemMessageService.WhenEnqueued.Where(_ => _showing == null).Subscribe(_ => ShowNext());
        // What was queued while no view showed it, first the message shown when the last scene ended.
        ShowNext();
    }

    // The message shown stays first in the queue until its time is up, so a scene's end leaves it to the next view.
    void ShowNext()
    {
        (string Text, bool IsImportant) message;
        _showing = null;
        if (!_systemMessageService.TryPeek(out message))
        {
            Visible = false;
            return;
        }
        Visible = true;
        FrameTransform.SetLabel("Text", message.Text);
        _showing = Observable.Timer(ShowTime).Subscribe(_ =>
        {
            _systemMessageService.TryDequeue(out message);
            ShowNext();
        });
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _whenEnqueued.Dispose();
        _showing?.Dispose();
    }
}
