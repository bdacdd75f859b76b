using UniRx;

// A command that stands for no model: each read gets a fresh one, so nothing executed on it is observed.
public static class EmptyReactiveCommand
{
    public static IReactiveCommand<T> Empty<T>() => new ReactiveCommand<T>();
}
