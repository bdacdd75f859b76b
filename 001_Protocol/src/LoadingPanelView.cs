/*
 * Shows a full-screen loading panel driven by the scene loading model: progress fills a gauge and
 * a percent label, and the single and additive loading flags decide when the panel appears and
 * disappears. The panel shows when single loading starts. It begins hiding once single loading
 * ends with no additive load running, or when an additive load ends while the panel is visible.
 * Hiding waits a short delay and then also depends on the pool bridge's own loading state. While
 * the frame is loaded, left and right touch areas step through a rotating set of loading textures
 * and intro labels.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Zenject;
using UniRx;
using UniRx.Triggers;
using System;

public class LoadingPanelView : UxView
{
    protected override string UxId { get { return "GLOBAL"; } }

    private const float LoadingTextureFadeInOutTime = 2.0f;
    private const float LoadingTextureKeepTime = 7.0f;

    private const string IntroduceGameLocalization = "IntroduceGameInDownload";
    private const int IntroduceGameLocalizationCount = 22;

    [Inject]
    private SceneLoadingModel _sceneLoadingModel;

	[SerializeField]
	private UISprite _bgSprite;

    [SerializeField]
    private UILabel _percentLabel;

	[SerializeField]
    private UISprite _gagueSprite;
    private int _barWidth;

    //로딩 방식에 따른 시간 차이
    private const float VisibleOffelay = 0.5f;

    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    private readonly StringBuilder _sb = new StringBuilder();

	private LoadingTweenAlphaManager _loadingTweenAlphaManager;

    private IEnumerator _visibleOffRoutine;

    private IDisposable _completeLoadSubscription;

    private CullDespawnedPoolBridge _cullDespawnedPoolBridge;

	#region 화면 넘기개 관련 변수들
	private readonly UxElement<UIButton> _leftTouch = new UxElement<UIButton>("TouchArea/LeftTouchArea");
	private readonly UxElement<UIButton> _rightTouch = new UxElement<UIButton>("TouchArea/RightTouchArea");

	#endregion

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Instantiator = ZenjectInstantiator;

        Resolve(ref _cullDespawnedPoolBridge);

        // Subscribed once at dependency setup, possibly before the frame is loaded, so
        // OnProgressChange must tolerate a missing gauge and label.
        _sceneLoadingModel.ProgressProperty.Subscribe(OnProgressChange).AddTo(_disposables);
        _sceneLoadingModel.IsSingleLoadingProperty.Subscribe(OnIsSingleLoadingChange).AddTo(_disposables);
        _sceneLoadingModel.IsAdditiveLoadingProperty.Subscribe(OnIsAdditiveLoadingChange).AddTo(_disposables);
    }


    protected override void OnFrameLoaded()
    {
		FrameTransform.LinkComponent("SpriteBG", ref _bgSprite);
		// Stretches the background to the screen anchors, one unit past each edge, and computes
		// the anchors only once at start.
		_bgSprite.leftAnchor.Set(GetAnchor(UIAnchor.Side.Left).transform, 0.0f, -1.0f);
		_bgSprite.rightAnchor.Set(GetAnchor(UIAnchor.Side.Right).transform, 0.0f, 1.0f);
		_bgSprite.bottomAnchor.Set(GetAnchor(UIAnchor.Side.Bottom).transform, 0.0f, -1.0f);
		_bgSprite.topAnchor.Set(GetAnchor(UIAnchor.Side.Top).transform, 0.0f, 1.0f);
		_bgSprite.updateAnchors = UIRect.AnchorUpdate.OnStart;

        if (FrameTransform.LinkComponent("Progress", ref _gagueSprite)) ;

        FrameTransform.LinkComponent("ProgressLabel", ref _percentLabel);

        OnProgressChange(0); //0%로 초기화

		_leftTouch.Link(FrameTransform);
		_leftTouch.Value
			.OnClickAsObservable()
			.Subscribe(_ =>
			{
				PrevLoadingTexture();
			})
			.AddTo(Frame);

		_rightTouch.Link(FrameTransform);
		_rightTouch.Value
			.OnClickAsObservable()
			.Subscribe(_ =>
			{
				NextLoadingTexture();
			})
			.AddTo(Frame);

		Transform loadingTextureWidget = FrameTransform.Find("LoadingTexturesWidget");
		TweenAlpha[] loadingTextureTweens = loadingTextureWidget.gameObject.GetComponentsInChildren<TweenAlpha>();

		Transform loadingLabelWidget = FrameTransform.Find("WidgetIntroduceLabel");
		TweenAlpha[] loadingLabelTween = loadingLabelWidget.gameObject.GetComponentsInChildren<TweenAlpha>();

		// Built from the texture and label tweens, the intro label localization key and count, a
		// hold time and a fade time; it is disposed and set to null on unload.
		_loadingTweenAlphaManager = new LoadingTweenAlphaManager(loadingTextureTweens, loadingLabelTween, IntroduceGameLocalization, IntroduceGameLocalizationCount, LoadingTextureKeepTime, LoadingTextureFadeInOutTime);
		_loadingTweenAlphaManager.Start();
    }

	private void NextLoadingTexture()
	{
		// The manager is null outside a loaded frame, so touches then do nothing.
		if (_loadingTweenAlphaManager != null)
		{
			_loadingTweenAlphaManager.Next();
		}
	}

	private void PrevLoadingTexture()
	{
		if (_loadingTweenAlphaManager != null)
		{
			_loadingTweenAlphaManager.Prev();
		}
	}

    protected override void OnFrameUnloaded()
    {
		_gagueSprite = null;
        _percentLabel = null;
		_loadingTweenAlphaManager.SafeDispose();
		_loadingTweenAlphaManager = null;
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposables.Dispose();
        StopCoroutine(_visibleOffRoutine);
        _completeLoadSubscription.SafeDispose();
		_loadingTweenAlphaManager.SafeDispose();
		_loadingTweenAlphaManager = null;
    }

    private void OnProgressChange(float progress)
    {
        // Skipped while the frame is unloaded, when these references are null.
        if(false == object.Equals(null, _gagueSprite))
		{
            _gagueSprite.fillAmount = progress;
        }

		if(false == object.Equals(null, _percentLabel))
		{
            _sb.Remove(0, _sb.Length);

            //소숫점 반올림
            _sb.AppendFormat("{0}", Mathf.RoundToInt(progress * 100));
            // For example, progress 0.456 gives 45.6, which is shown as 46.
            _percentLabel.text = _sb.ToString();
        }
    }

    private void OnIsSingleLoadingChange(bool isLoading)
    {
        if(isLoading)
            Visible = true;

        else if (Visible && false == _sceneLoadingModel.IsAdditiveLoadingProperty.Value)
        {
            //0%가 아니면 100% 처리해준다.
            if(0.0f < _sceneLoadingModel.ProgressProperty.Value)
            {
                OnProgressChange(1);
            }

            // Only reached while visible and with no additive load running; an additive load that
            // finishes later takes the other handler's path.
            StartCoroutine(_visibleOffRoutine = VisibleOff());
        }
    }

    private void OnIsAdditiveLoadingChange(bool isLoading)
    {
        if (Visible && false == isLoading)
        {
            //0%가 아니면 100% 처리해준다.
            if (0.0f < _sceneLoadingModel.ProgressProperty.Value)
            {
                OnProgressChange(1);
            }
            // Same ending as single loading: the gauge snaps to full only if some progress was
            // reported, so a load that never reported progress stays at 0.
            StartCoroutine(_visibleOffRoutine = VisibleOff());
        }
    }

    private IEnumerator VisibleOff()
    {
        // Waits VisibleOffelay (0.5 s) before deciding whether to hide.
        yield return new WaitForSeconds(VisibleOffelay);

        // If the pool bridge is still loading, the panel stays visible until the completion
        // subscription below hides it.
        if (false == _cullDespawnedPoolBridge.IsLoading)
        {
            Visible = false;
            OnProgressChange(0);
        }

        // Subscribed even when already hidden, so any later load completion also hides the panel
        // and resets it to 0. Each hide replaces the last one's subscription, and terminate ends it.
        _completeLoadSubscription.SafeDispose();
        _completeLoadSubscription = _cullDespawnedPoolBridge.WhenCompleteLoad.Subscribe(_ =>
        {
            Visible = false;
            OnProgressChange(0);
        });

        // Keeps the coroutine alive until the pool bridge stops loading.
        while (true == _cullDespawnedPoolBridge.IsLoading)
        {
            yield return null;
        }
    }
}
