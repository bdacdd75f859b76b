/*
 * Holds the state and the reactive channels that a character preview view and its controlling code
 * share. Plain properties carry the actor number, scale, shader, rotation and camera entry.
 * Reactive properties carry the position, size and depth correction that the view follows.
 * Commands carry drags, show requests, load completion and costume or decoration changes. The Show
 * overloads store their arguments and fire OnShow when showing, or hide the view through
 * SetVisible otherwise.
 */
using System;
using Control;
using Protocol;
using UnityEngine;
using Random = UnityEngine.Random;
using UniRx;

public class CharacterPreviewViewModel : ViewModel
{
    #region Variables
    /// <summary>
    /// Starts at 1, and within this class only the setter changes it.
    /// </summary>
    private float _rotateSpeed = 1f;
    private readonly ExteriorStateModel _defaultExteriorStateModel = new ExteriorStateModel();
    /// <summary>
    /// Empty until callers fill it; because it is reactive, additions and replacements can be
    /// observed.
    /// </summary>
    private readonly ReactiveDictionary<EXTERIOR_TYPE, int> _defaultEquipParts = 
        new ReactiveDictionary<EXTERIOR_TYPE, int>();
    
    private readonly ReactiveCommand _onShow = new ReactiveCommand();
    private readonly ReactiveCommand _onFrameLoadedCompleted = new ReactiveCommand();
    private readonly ReactiveCommand<float> _onDragTouchPad = new ReactiveCommand<float>();

    private readonly ReactiveCommand<int> _onChangeCostume = new ReactiveCommand<int>();
    private readonly ReactiveCommand<int> _onChangeEquipDeco = new ReactiveCommand<int>();
    private readonly ReactiveCommand<int> _onChangeCostumeColor = new ReactiveCommand<int>();
    private readonly ReactiveCommand<int> _onChangeEquipDecoColor = new ReactiveCommand<int>();
    private readonly ReactiveCommand _whenInitializeEntryModel = new ReactiveCommand();

    /// <summary>
    /// Position, size and depth correction start at default zero values until they are set; the
    /// view applies each new value as it arrives.
    /// </summary>
    private readonly ReactiveProperty<Vector3> _previewPos = new ReactiveProperty<Vector3>();
    private readonly ReactiveProperty<Vector2> _previewSize = new ReactiveProperty<Vector2>();
    /// <summary>
    /// The view adds this to the panel's base depth, so 0 means no shift.
    /// </summary>
    private readonly ReactiveProperty<int> _correctDepth = new ReactiveProperty<int>();
    /// <summary>
    /// Kept as a command so it can be executed here, while WhenSetModelPos gives outside code only
    /// an observable of the same values.
    /// </summary>
    private readonly ReactiveCommand<Vector3> _modelPos = new ReactiveCommand<Vector3>();
    #endregion

    #region Properties

    public ExteriorStateModel DefaultExteriorStateModel
    {
        get { return _defaultExteriorStateModel; }
    }

    public bool SeeFront { get; set; }
    public bool SeeBack { get; set; }
    public float RotationY { get; set; }
    public float RotateSpeed
    {
        get { return _rotateSpeed; }
        set { _rotateSpeed = value; }
    }

    public EntryModel Entry { get; set; }
    public IActor RenderActor { get; set; }
    public int SelectItem { get; set; }
    
    public int RenderActorNo { get; set; }
    public Vector3 RenderScale{ get; set; }
    public string ShaderName{ get; set; }
    
    public ReactiveProperty<Vector3> PreviewPos { get { return _previewPos; } }
    public ReactiveProperty<Vector2> PreviewSize { get { return _previewSize; } }
    public ReactiveProperty<int> CorrectDepth { get { return _correctDepth; } }
    public ReactiveDictionary<EXTERIOR_TYPE, int> DefaultEquipParts { get { return _defaultEquipParts; } }
    public ReactiveCommand<Vector3> ModelPos { get { return _modelPos; } }
    
    public ReactiveCommand OnShow { get { return _onShow; } }
    public ReactiveCommand OnFrameLoadedCompleted { get { return _onFrameLoadedCompleted; } }
    public ReactiveCommand<float> OnDragTouchPad { get { return _onDragTouchPad; } }

    public ReactiveCommand<int> OnChangeCostume { get { return _onChangeCostume; } }
    public ReactiveCommand<int> OnChangeEquipDeco { get { return _onChangeEquipDeco; } }
    public ReactiveCommand<int> OnChangeCostumeColor { get { return _onChangeCostumeColor; } }
    public ReactiveCommand<int> OnChangeEquipDecoColor { get { return _onChangeEquipDecoColor; } }
    public ReactiveCommand WhenInitializeEntryModel { get { return _whenInitializeEntryModel; } }

    public IObservable<Vector3> WhenSetModelPos { get { return _modelPos.AsObservable(); } }
    #endregion
    
    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }
    
    /// <summary>
    /// Showing resets the scale to one but keeps the last actor number and shader; hiding ignores
    /// all other state and only calls SetVisible(false).
    /// </summary>
    public void Show(bool state)
    {
        if (state)
        {
            RenderScale = Vector3.one;
            OnShow.Execute();
        }
        else
        {
            SetVisible(false);
        }
    }
    
    /// <summary>
    /// Works like the one-argument form but also records which actor to render before OnShow fires.
    /// </summary>
    public void Show(bool state, int actorNo)
    {
        if (state)
        {
            RenderActorNo = actorNo;
            RenderScale = Vector3.one;
            OnShow.Execute();
        }
        else
        {
            SetVisible(false);
        }
    }
    
    /// <summary>
    /// Uses the caller's scale instead of resetting it to one; ShaderName stays as set by any
    /// earlier call.
    /// </summary>
    public void Show(bool state, int actorNo, Vector3 scale)
    {
        if (state)
        {
            RenderActorNo = actorNo;
            RenderScale = scale;
            
            OnShow.Execute();
        }
        else
        {
            SetVisible(false);
        }
    }
    
    /// <summary>
    /// The only overload that sets ShaderName; every value is stored before OnShow fires, so its
    /// subscribers read the new actor number, scale and shader.
    /// </summary>
    public void Show(bool state, int actorNo, Vector3 scale, string shader)
    {
        if (state)
        {
            RenderActorNo = actorNo;
            RenderScale = scale;
            ShaderName = shader;
            OnShow.Execute();
        }
        else
        {
            SetVisible(false);
        }
    }
}
