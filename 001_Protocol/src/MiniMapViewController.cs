using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The minimap: the main unit at its centre, and an icon for each actor around it placed where the
/// minimap camera sees it and named by its class row; the north mark turns as the camera turns.
/// </summary>
public class MiniMapViewController : UxView<MiniMapViewModel>, IInitializable
{
    // Half the minimap's width in the UI's pixels.
    const float Radius = 100f;

    IUnit _unit;
    MiniMapIconModel _iconModel;
    MiniMapCamera _miniMapCamera;
    DefClassTable _defClass;
    Transform _icons;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        _unit = Resolve<DiContainer>().ResolveId<IUnit>("MAIN");
        Resolve(ref _iconModel);
        Resolve(ref _miniMapCamera);
        Resolve(ref _defClass);
    }

    public void Initialize()
    {
        Model.SetVisible(true, false);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        UILabel unitLabel = null;
        FrameTransform.LinkComponent("Unit", ref unitLabel);
        _icons = FrameTransform.Find("Icons");
        var north = FrameTransform.Find("North");
        Model.CenterPosition.Subscribe(p => unitLabel.text = string.Format("{0} ({1:0.0}, {2:0.0})", _unit.Name, p.x, p.z)).AddTo(Frame);
        Model.NorthLabelRotation.Subscribe(r => north.localRotation = r).AddTo(Frame);
        Observable.EveryLateUpdate().Subscribe(_ => PlaceIcons()).AddTo(Frame);
    }

    void PlaceIcons()
    {
        foreach (var info in _iconModel.MiniMapIconInfos.Values)
        {
            if (info.transform.parent != _icons)
            {
                info.transform.SetParent(_icons, false);
                DefClassTable.BaseData classData;
                UILabel label = null;
                info.transform.LinkComponent("Label", ref label);
                label.text = _defClass.TryGetData(info.ClassNo, out classData) ? Localization.Get(classData.NameId) : info.ClassNo.ToString();
            }
            var viewport = _miniMapCamera.WorldToViewportPoint(info.Owner.position);
            info.transform.localPosition = new Vector3((viewport.x - 0.5f) * 2f * Radius, (viewport.y - 0.5f) * 2f * Radius, 0f);
        }
    }
}
