/*
 * Selects one object out of an enum-keyed map. Set runs onDeselect on each other non-null object,
 * then onSelect on the chosen one, and stores it in Object.
 */
using System;
using System.Collections.Generic;

public class EnumObjectGroup<TEnum, TObject> where TEnum : struct where TObject : class
{
    readonly Dictionary<TEnum, TObject> _objects;
    readonly Action<TObject> _onSelect;
    readonly Action<TObject> _onDeselect;

    public EnumObjectGroup(Dictionary<TEnum, TObject> objects, Action<TObject> onSelect, Action<TObject> onDeselect)
    {
        _objects = objects;
        _onSelect = onSelect;
        _onDeselect = onDeselect;
    }

    public TObject Object { get; private set; }

    public void Set(TEnum value)
    {
        TObject selected;
        // A missing key leaves selected null, so every object is deselected and Object becomes
        // null.
        _objects.TryGetValue(value, out selected);
        foreach (var pair in _objects)
            if (pair.Value != null && pair.Value != selected) _onDeselect(pair.Value);
        if (selected != null) _onSelect(selected);
        Object = selected;
    }
}
