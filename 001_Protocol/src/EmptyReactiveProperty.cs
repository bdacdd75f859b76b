using UniRx;

// A property that stands for no model: each read gets a fresh one, so nothing written to it is kept or observed.
public static class EmptyReactiveProperty
{
    public static IReactiveProperty<T> Empty<T>() => new ReactiveProperty<T>();
}
