/*
 * Merges partial counter updates: each entry adds a counter or changes its value, and the signal
 * fires once for each counter whose stored value changed, after the new value is stored.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;

namespace Model
{
    // The player's history counters (monsters killed, ...), with a signal naming each counter that changes.
    public class History
    {
        private readonly Dictionary<HISTORY_TYPE, long> _values = new Dictionary<HISTORY_TYPE, long>();
        private readonly ReactiveCommand<HISTORY_TYPE> _whenPropertyChanged = new ReactiveCommand<HISTORY_TYPE>();

        public IObservable<HISTORY_TYPE> WhenPropertyChanged => _whenPropertyChanged;

        public bool Get(HISTORY_TYPE type, out long value) => _values.TryGetValue(type, out value);

        public void Set(ref Dictionary<HISTORY_TYPE, long> values)
        {
            // A null update changes nothing and raises no signal.
            if (values == null)
                return;
            foreach (var pair in values)
            {
                // An unchanged value is skipped, so resending the same counts fires no signal.
                if (_values.TryGetValue(pair.Key, out var old) && old == pair.Value)
                    continue;
                _values[pair.Key] = pair.Value;
                _whenPropertyChanged.Execute(pair.Key);
            }
        }
    }
}
