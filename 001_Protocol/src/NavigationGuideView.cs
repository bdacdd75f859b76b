using UniRx;

/// <summary>
/// The navigation guide: the target's position, and the button that walks the unit there.
/// </summary>
public class NavigationGuideView : UxView<NavigationGuideViewModel>
{
    protected override void OnFrameLoaded()
    {
        Model.Target.Subscribe(e => FrameTransform.SetLabel("Target", e.ToString())).AddTo(Frame);
        FrameTransform.LinkClick("ButtonGo", Model.Go);
    }
}
