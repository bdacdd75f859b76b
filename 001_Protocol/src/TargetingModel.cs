using System;
using System.Collections.Generic;
using UniRx;

// The actor's current target, the targets passed over in this cycle, and requests to pick the next one.
public class TargetingModel
{
    private readonly ReactiveCommand _whenRequestChangeTarget = new ReactiveCommand();

    public ReactiveProperty<long> TargetQuid { get; } = new ReactiveProperty<long>();
    public List<long> IgnoreTargetQuids { get; } = new List<long>();
    public IObservable<Unit> WhenRequestChangeTarget => _whenRequestChangeTarget;

    public void RequestChangeTarget() => _whenRequestChangeTarget.Execute();
}
