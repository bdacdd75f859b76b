using UnityEngine;
using Zenject;

/// <summary>
/// Makes a scroll view's alarm through the container, handing it its arguments.
/// </summary>
public class UxScrollViewAlarmFactory : IFactory<GameObject, UIScrollBar, GameObject, UxScrollViewAlarm>
{
    private readonly DiContainer _container;

    public UxScrollViewAlarmFactory(DiContainer container)
    {
        _container = container;
    }

    public UxScrollViewAlarm Create(GameObject a, UIScrollBar bar, GameObject b) => _container.Instantiate<UxScrollViewAlarm>(a, bar, b);
}
