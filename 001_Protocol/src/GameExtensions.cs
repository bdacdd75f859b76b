/*
 * Shared extension helpers: iteration with and without an index, dictionary and list filling,
 * null-tolerant disposal and clearing, and comparison shorthands. They also give reactive glue
 * that forwards observables into properties and commands, number and colour formatting,
 * screen-space bounds, and NGUI click and toggle forwarding. They keep no state; each works only
 * on what is passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public static class GameExtensions
{
    public static void Each<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source) action(item);
    }

    /// <summary>
    /// The index counts items as they are enumerated, starting at 0.
    /// </summary>
    public static void Each<T>(this IEnumerable<T> source, Action<T, int> action)
    {
        int index = 0;
        foreach (var item in source) action(item, index++);
    }

    public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs)
    {
        // Later pairs overwrite earlier ones and existing keys, so duplicate keys never throw.
        foreach (var pair in pairs) dictionary[pair.Key] = pair.Value;
    }

    /// <summary>
    /// Null, or an object that is not disposable, is ignored.
    /// </summary>
    public static void SafeDispose(this object target) => (target as IDisposable)?.Dispose();

    public static T ThrowIfNull<T>(this T target, string name) where T : class => target ?? throw new ArgumentNullException(name);

    public static void Raise(this EventHandler handler, object sender) => handler?.Invoke(sender, EventArgs.Empty);

    public static bool IsGreater<T>(this T a, T b) where T : IComparable<T> => a.CompareTo(b) > 0;
    public static bool IsGreaterOrEqual<T>(this T a, T b) where T : IComparable<T> => a.CompareTo(b) >= 0;
    public static bool IsLess<T>(this T a, T b) where T : IComparable<T> => a.CompareTo(b) < 0;
    public static bool IsLessOrEqual<T>(this T a, T b) where T : IComparable<T> => a.CompareTo(b) <= 0;

    public static T GetOrAddComponent<T>(this Component component) where T : Component => component.gameObject.AddOrGetComponent<T>();

    public static void RemoveClonePostfixFromName(this GameObject gameObject)
    {
        gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
    }

    public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

    public static IEnumerable<T> NotNull<T>(this IEnumerable<T> source) where T : class => source.Where(e => e != null);

    /// <summary>
    /// Each emitted value is written to the property; the caller owns the returned subscription and
    /// disposes it to stop the forwarding.
    /// </summary>
    public static IDisposable SubscribeToProperty<T>(this IObservable<T> source, IReactiveProperty<T> property) => source.Subscribe(e => property.Value = e);

    public static IDisposable SubscribeToCommand<T>(this IObservable<T> source, ReactiveCommand<T> command) => source.Subscribe(e => command.Execute(e));

    public static IDisposable SubscribeToCommand<T>(this IObservable<T> source, ReactiveCommand command) => source.Subscribe(_ => command.Execute());

    public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
    {
        foreach (var item in items) list.Add(item);
    }

    /// <summary>
    /// If items is the list itself, clearing first leaves nothing to add.
    /// </summary>
    public static void ClearAndAddRange<T>(this IList<T> list, IEnumerable<T> items)
    {
        list.Clear();
        list.AddRange(items);
    }

    /// <summary>
    /// Clear disposes every member and keeps the set reusable; a null set is ignored.
    /// </summary>
    public static void SafeClear(this CompositeDisposable disposables) => disposables?.Clear();

    public static void CheckUnassigned(this UnityEngine.Object target, string name)
    {
        // Unity's equality also treats a destroyed object as null here.
        if (target == null) throw new UnassignedReferenceException(name + " is not assigned");
    }

    // The pairs added, replaced or removed (with a default value) whose key passes.
    public static IObservable<KeyValuePair<TKey, TValue>> Merge3Observe<TKey, TValue>(this ReactiveDictionary<TKey, TValue> dictionary, Func<TKey, TValue, bool> predicate)
    {
        // Clears and count changes are not observed; for a removal, the predicate gets
        // default(TValue), such as 0 or null.
        return dictionary.ObserveAdd().Select(e => new KeyValuePair<TKey, TValue>(e.Key, e.Value))
            .Merge(dictionary.ObserveReplace().Select(e => new KeyValuePair<TKey, TValue>(e.Key, e.NewValue)))
            .Merge(dictionary.ObserveRemove().Select(e => new KeyValuePair<TKey, TValue>(e.Key, default(TValue))))
            .Where(e => predicate(e.Key, e.Value));
    }

    public static IObservable<KeyValuePair<TKey, TValue>> Merge3Observe<TKey, TValue>(this ReactiveDictionary<TKey, TValue> dictionary, Func<TKey, bool> predicate) =>
        dictionary.Merge3Observe((key, value) => predicate(key));

    // A quid's low 40 bits count the milliseconds since the start date it was made from.
    public static DateTime GetBirthdayFromQuid(this long quid) => Quid.StartDate.AddMilliseconds(quid & 0xFF_FF_FF_FF_FF);

    /// <summary>
    /// Uses the digits 0-9, then A-V. For example, 100 gives 100 % 32 = 4, then 3, so "34". 0 gives
    /// "0" because the loop runs once. A negative value is read as its unsigned 64-bit form.
    /// </summary>
    public static string Conv10To32(this long value)
    {
        const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUV";
        var text = string.Empty;
        var rest = (ulong) value;
        do
        {
            text = digits[(int) (rest % 32)] + text;
            rest /= 32;
        } while (rest > 0);
        return text;
    }

    /// <summary>
    /// Alpha is dropped; (255, 0, 16) gives FF0010.
    /// </summary>
    public static string ToHex(this Color32 color) => $"{color.r:X2}{color.g:X2}{color.b:X2}";

    public static Rect ToScreenSpace(this Bounds bounds, Camera camera)
    {
        // Only the two corners are projected, and Min and Abs keep the rect's size positive if the
        // projection swaps them.
        var min = camera.WorldToScreenPoint(bounds.min);
        var max = camera.WorldToScreenPoint(bounds.max);
        return new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
    }

    // A click the bounds checker lets through: a button on the collider is clicked (true), else nothing is (false).
    public static bool OnClick(this Collider2D collider)
    {
        // Only the presence of a UIButton is tested; the click is sent through NGUI's camera to
        // the collider's object.
        if (!collider.TryGetComponent(out UIButton _)) return false;
        UICamera.Click(collider.gameObject);
        return true;
    }

    // A click that no button took changes the toggle on the collider.
    public static void OnChange(this Collider2D collider)
    {
        if (collider.TryGetComponent(out UIToggle toggle)) toggle.value = !toggle.value;
    }
}
