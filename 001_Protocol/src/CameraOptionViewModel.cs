/*
 * Shared camera-option state. ClickCameraMode fires a command carrying the requested camera mode,
 * and listeners read it through WhenClickCameraMode. HideCameraOption is a flag that starts false.
 * The rest are the side-menu members of ISideMenuViewModel.
 */
using System;
using Model;
using UniRx;

public class CameraOptionViewModel : ViewModel, ISideMenuViewModel
{
    /// <summary>
    /// Separate from _onClickMenu, and nothing in this class connects the two.
    /// </summary>
    public ReactiveCommand<CONTENTS_TYPE> WhenClickMenu { get; } = new ReactiveCommand<CONTENTS_TYPE>();

    readonly ReactiveCommand<CameraMode> _onClickCameraMode = new ReactiveCommand<CameraMode>();
    /// <summary>
    /// Exposed only as IObservable, so listeners cannot execute it; ClickCameraMode is the only way
    /// to fire it.
    /// </summary>
    public IObservable<CameraMode> WhenClickCameraMode()
    {
        return _onClickCameraMode;
    }

    readonly ReactiveProperty<bool> _hideCameraOption = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> HideCameraOption
    {
        get
        {
            return _hideCameraOption;
        }
    }

    #region [ISideMenuViewModel 구현]

    /// <summary>
    /// A single menu entry, HUD_GROUP_6, with an empty sprite name and an empty localization key.
    /// </summary>
    readonly CreateMenuParams[] _createMenuParams = new CreateMenuParams[]
    {
        new CreateMenuParams()
        {
            ContentsType = CONTENTS_TYPE.HUD_GROUP_6,
            SpriteName = string.Empty,
            LocalizationKey = string.Empty
        }
    };

    public CONTENTS_TYPE ParentContentsType
    {
        get
        {
            return CONTENTS_TYPE.NONE;
        }
    }

    public CreateMenuParams[] CreateMenuParams
    {
        get
        {
            return _createMenuParams;
        }
    }

    readonly ReactiveProperty<CONTENTS_TYPE> _currentMenuContentsType = new ReactiveProperty<CONTENTS_TYPE>();
    public ReactiveProperty<CONTENTS_TYPE> CurrentMenuContentsType
    {
        get
        {
            return _currentMenuContentsType;
        }
    }

    readonly ReactiveCommand<CONTENTS_TYPE> _onClickMenu = new ReactiveCommand<CONTENTS_TYPE>();
    public ReactiveCommand<CONTENTS_TYPE> OnClickMenu
    {
        get
        {
            return _onClickMenu;
        }
    }

    #endregion

    /// <summary>
    /// Both CameraOptionView and CameraVRView call this, and CameraOptionViewController applies the
    /// requested mode.
    /// </summary>
    public void ClickCameraMode(CameraMode cameraMode)
    {
        _onClickCameraMode.Execute(cameraMode);
    }

    protected override void OnFrameLoaded()
    {
    }
    protected override void OnFrameUnloaded()
    {
    }
}
