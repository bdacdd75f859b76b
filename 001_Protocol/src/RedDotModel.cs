/*
 * Relays requests to recheck a content's red dot: RequestCheck pushes the content type at once to
 * every current subscriber of WhenRequestCheck.
 */
using System;
using UniRx;

public class RedDotModel
{
    readonly Subject<CONTENTS_TYPE> _whenRequestCheck = new Subject<CONTENTS_TYPE>();

    public IObservable<CONTENTS_TYPE> WhenRequestCheck { get { return _whenRequestCheck; } }

    public void RequestCheck(CONTENTS_TYPE contentsType)
    {
        _whenRequestCheck.OnNext(contentsType);
    }
}
