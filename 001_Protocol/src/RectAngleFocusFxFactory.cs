using Zenject;

/// <summary>
/// Makes a focus effect around a widget through the container, handing it its arguments.
/// </summary>
public class RectAngleFocusFxFactory : IFactory<UIWidget, int, RectAngleFocusFx>
{
    private readonly DiContainer _container;

    public RectAngleFocusFxFactory(DiContainer container)
    {
        _container = container;
    }

    public RectAngleFocusFx Create(UIWidget widget, int value) => _container.Instantiate<RectAngleFocusFx>(widget, value);
}
