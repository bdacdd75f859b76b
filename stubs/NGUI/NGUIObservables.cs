// Stand-in for the UniRx glue on NGUI widgets: click, press, change and submit observables, and SubscribeToLabel.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public static class NGUIObservableExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Component component) =>
            System.Reactive.Linq.Observable.Create<Unit>(o =>
            {
                var l = UIEventListener.Get(component.gameObject);
                UIEventListener.VoidDelegate d = _ => o.OnNext(Unit.Default);
                l.onClick += d;
                return Disposable.Create(() => l.onClick -= d);
            });

        public static IObservable<Unit> OnClickAsObservable(this UIButton button) => FromList(button.onClick, () => Unit.Default);

        public static IObservable<bool> OnPressAsObservable(this Component component) =>
            System.Reactive.Linq.Observable.Create<bool>(o =>
            {
                var l = UIEventListener.Get(component.gameObject);
                UIEventListener.BoolDelegate d = (_, pressed) => o.OnNext(pressed);
                l.onPress += d;
                return Disposable.Create(() => l.onPress -= d);
            });

        public static IObservable<bool> OnChangeAsObservable(this UIToggle toggle) => FromList(toggle.onChange, () => toggle.value);

        public static IObservable<string> OnSubmitAsObservable(this UIInput input) => FromList(input.onSubmit, () => input.value);

        public static IDisposable SubscribeToLabel(this IObservable<string> source, UILabel label) => source.Subscribe(text => label.text = text);

        static IObservable<T> FromList<T>(List<EventDelegate> list, Func<T> value) =>
            System.Reactive.Linq.Observable.Create<T>(o =>
            {
                var d = EventDelegate.Add(list, () => o.OnNext(value()));
                return Disposable.Create(() => list.Remove(d));
            });
    }
}
