/*
 * Shows a character's rendered texture in a UI panel and keeps it in step with the view model. On
 * load it links the panel, texture and touch pad, then follows the model's position, size and
 * depth streams. It also passes horizontal drags to the model and finally tells the model that
 * loading is done.
 */
using System;
using Control;
using UnityEngine;
using UniRx;

public class CharacterPreviewView : UxView<CharacterPreviewViewModel>
{
    private UIPanel _panelTop;
    private UITexture _texture;

    public CharacterPreviewView() { }
    
    public TouchPad TouchPad
    {
        get { return _touchPad; }
        set { _touchPad = value; }
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        FrameTransform.LinkComponent("Widget_Preview", ref _panelTop);
        FrameTransform.LinkComponent("Widget_Preview/View", ref _texture);
        FrameTransform.LinkComponent("Widget_Preview/Preview_Touch", ref _touchPad);

        // Read once after linking, so later corrections are offsets from the panel's own depth and
        // do not add up.
        _baseDepth = _panelTop.depth;
        FrameTransform.position = Model.PreviewPos.Value;
        
        _touchPad.onHorizontalEvent.AddListener(OnDrag);
        Model.WhenInitializeEntryModel.Subscribe(_ => WhenInitializeEntryModel())
            .AddTo(Frame);
        
        Model.PreviewPos.Subscribe(e => FrameTransform.position = e)
            .AddTo(Frame);
            
        // StartWith applies the current size at once, so the panel, texture and camera aspect
        // match the model before any change arrives.
        Model.PreviewSize.StartWith(Model.PreviewSize.Value).Subscribe(WhenPreviewSize)
            .AddTo(Frame);
        
        // Starting with 0 leaves the panel at its base depth until the model sends a correction.
        Model.CorrectDepth.StartWith(0).Subscribe(WhenCorrectDepth)
            .AddTo(Frame);
        
        // Raised last, so the model's listeners run only after every subscription above is in
        // place.
        Model.OnFrameLoadedCompleted.Execute();
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // Only the drag listener is removed by hand; the reactive subscriptions were tied to Frame
        // through AddTo.
        _touchPad.onHorizontalEvent.RemoveListener(OnDrag);
    }

    private void WhenInitializeEntryModel()
    {
        Model.Entry.UpdateCamera();
        // The aspect is set between the two camera updates, so the bounds step and the second
        // update both run with it; only then is the texture shown.
        Model.Entry.GetCamera.aspect = _texture.aspectRatio;
        Model.Entry.UpdateBounds();
        Model.Entry.UpdateCamera();
        _texture.mainTexture = Model.Entry.Texture;
    }


    private void OnDrag(float delta, bool isManual)
    {
        Model.OnDragTouchPad.Execute(delta);
    }

    private int _baseDepth;
    /// <summary>
    /// For example, a base depth of 10 and a correction of 3 give a panel depth of 13.
    /// </summary>
    private void WhenCorrectDepth(int depth) =>  _panelTop.depth = _baseDepth+depth;

    private void WhenPreviewSize(Vector2 size)
    {
        _panelTop.SetRect(0, 0, size.x, size.y);
        // The float size is cut to whole pixels, so 300.7 becomes 300; a size of 512 by 256 also
        // gives the camera an aspect of 2 when an entry and camera exist.
        _texture.width = (int) size.x;
        _texture.height = (int) size.y;

        if (Model.Entry != null && Model.Entry.GetCamera != null)
            Model.Entry.GetCamera.aspect = size.x / size.y;
    }

    private TouchPad _touchPad;
}
