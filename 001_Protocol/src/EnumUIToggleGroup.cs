/*
 * Ties UIToggles to enum keys: whenever a toggle turns on, ObserveEnum emits that toggle's key.
 * Set hands the key's toggle to the onSet callback. Dispose stops listening to the toggles and
 * completes the stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class EnumUIToggleGroup<TEnum> : IEnumerable<KeyValuePair<TEnum, UIToggle>>, IDisposable where TEnum : struct
{
    readonly Dictionary<TEnum, UIToggle> _toggles;
    readonly Action<UIToggle> _onSet;
    readonly Subject<TEnum> _whenChange = new Subject<TEnum>();
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public EnumUIToggleGroup(Dictionary<TEnum, UIToggle> toggles, Action<UIToggle> onSet)
    {
        _toggles = toggles;
        _onSet = onSet;
        foreach (var pair in toggles)
        {
            var key = pair.Key;
            pair.Value.OnChangeAsObservable().Where(on => on).Subscribe(_ => _whenChange.OnNext(key)).AddTo(_disposables);
        }
    }

    public void Set(TEnum value)
    {
        // Throws KeyNotFoundException for a key that has no toggle.
        _onSet(_toggles[value]);
    }

    public IObservable<TEnum> ObserveEnum()
    {
        return _whenChange;
    }

    public IEnumerator<KeyValuePair<TEnum, UIToggle>> GetEnumerator() { return _toggles.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public void Dispose()
    {
        _disposables.Dispose();
        // Completion comes after the subscriptions end, so no toggle change can emit once
        // subscribers see completion.
        _whenChange.OnCompleted();
    }
}
