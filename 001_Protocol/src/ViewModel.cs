/*
 * Holds a view's requested visibility, starting hidden, and relays frame events: SetFrameLoaded
 * runs the subclass hook first and then notifies WhenFrameLoaded subscribers.
 */
using System;
using UniRx;

public class ViewModel
{
    readonly ReactiveProperty<ViewVisible> _visible = new ReactiveProperty<ViewVisible>(new ViewVisible(false, false));
    readonly Subject<bool> _frameLoaded = new Subject<bool>();

    public IObservable<ViewVisible> Visible { get { return _visible; } }
    public bool IsVisible { get { return _visible.Value.Visible; } }
    public IObservable<bool> WhenFrameLoaded { get { return _frameLoaded; } }

    public void SetVisible(bool visible, bool isTween = true)
    {
        // A new ViewVisible is made each time, and since it never equals the last by reference,
        // setting the same visibility again still emits.
        _visible.Value = new ViewVisible(visible, isTween);
    }

    public void SetFrameLoaded(bool loaded)
    {
        if (loaded) OnFrameLoaded();
        else OnFrameUnloaded();
        _frameLoaded.OnNext(loaded);
    }

    protected virtual void OnFrameLoaded() { }
    protected virtual void OnFrameUnloaded() { }
}
