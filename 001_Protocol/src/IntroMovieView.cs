using UniRx;

/// <summary>
/// The intro movie screen; its skip button ends the movie.
/// </summary>
public class IntroMovieView : UxView<IIntroMovieViewModelSetter>
{
    readonly UxElement<UIButton> _buttonSkip = new UxElement<UIButton>("ButtonSkip");

    protected override void OnFrameLoaded()
    {
        _buttonSkip.Link(FrameTransform).OnClickAsObservable().Subscribe(_ => Model.End()).AddTo(Frame);
    }
}
