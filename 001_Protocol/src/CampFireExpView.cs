/*
 * Shows camp-fire experience as a "current/max" label and a progress bar. The panel fades in
 * through a TweenAlpha when it becomes visible and fades out on a smooth-hide request. When the
 * fade-out finishes, it signals completion back to the model.
 */
using UnityEngine;
using UniRx;
using System;
using Protocol;

public class CampFireExpView : UxView<ICampFireExpViewModelSetter>
{
    UIButton _buttonClose;
    TweenAlpha _tweenAlpha;

    UIProgressBar _progressBar;
    UILabel _labelExp;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();

        FrameTransform.LinkComponent("Button_Close", ref _buttonClose, false);
        FrameTransform.LinkComponent("Parents", ref _tweenAlpha, false);

        FrameTransform.LinkComponent("Parents/ProgressBar", ref _progressBar, false);
        FrameTransform.LinkComponent("Parents/Label_Value", ref _labelExp, false);

        Model.Visible.Where(e => e.Visible).Subscribe(_ =>
        {
            _tweenAlpha.PlayForward();
        }).AddTo(Frame);

        Model.WhenVisibleFalseSmooth().Subscribe(_ =>
        {
            _tweenAlpha.PlayReverse();
            // Waits the tween's duration, then executes OnFinishVisibleFalseSmooth once.
            Observable.Timer(TimeSpan.FromSeconds(_tweenAlpha.duration)).Take(1).Subscribe(e =>
            {
                Model.OnFinishVisibleFalseSmooth().Execute(Unit.Default);
            }).AddTo(Frame);

        }).AddTo(Frame);

        // StartWith seeds each stream with its current value, so CombineLatest has both sides and
        // fills the label at once.
        Model.CurrentExp().StartWith(Model.CurrentExp().Value)
            .CombineLatest(
            Model.MaxExp().StartWith(Model.MaxExp().Value),
            (e1, e2) => new tx<int, int>(e1, e2))
            .Subscribe(e =>
        {
            _labelExp.text = string.Format("{0}/{1}",
                StrBuilder.ToNumberString(e.Cur),
                StrBuilder.ToNumberString(e.Max));
        }).AddTo(Frame);

        // Seeded with the current value, so the bar is correct from the first frame.
        Model.ProgressValue().StartWith(Model.ProgressValue().Value).Subscribe(e =>
        {
            _progressBar.value = e;
        }).AddTo(Frame);
    }
}
