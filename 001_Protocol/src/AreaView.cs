using UniRx;

/// <summary>
/// The area's notice: shows once the area data names a region, with the region, its temperature
/// and the sprite name of its weather.
/// </summary>
public class AreaView : UxView
{
    AreaViewModel _model;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        _model = Resolve<AreaViewModel>();
        _model.City.Where(e => !string.IsNullOrEmpty(e)).Subscribe(_ => Visible = true);
    }

    protected override void OnFrameLoaded()
    {
        _model.City.Subscribe(e => FrameTransform.SetLabel("City", e)).AddTo(Frame);
        _model.Temp.Subscribe(e => FrameTransform.SetLabel("Temp", e + "°")).AddTo(Frame);
        _model.WeatherCode.Subscribe(e => FrameTransform.SetLabel("Weather", e)).AddTo(Frame);
    }
}
