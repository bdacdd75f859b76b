// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale) and TypewriterEffect: run on the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f, delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor, mDelayLeft;
    int mDirection = 1;
    bool mPlaying;

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mDelayLeft = delay;
        mPlaying = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection > 0 ? 0f : 1f;
        Sample(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback del) => EventDelegate.Set(onFinished, del);
    public void RemoveOnFinished(EventDelegate del) => onFinished.Remove(del);

    void Update()
    {
        if (!mPlaying) return;
        if (mDelayLeft > 0f) { mDelayLeft -= Time.deltaTime; return; }
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + mDirection * Time.deltaTime / duration) : mDirection > 0 ? 1f : 0f;
        Sample(mFactor);
        if (mDirection > 0 ? mFactor < 1f : mFactor > 0f) return;
        mPlaying = false;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        get => TryGetComponent(out UIRect r) ? r.alpha : to;
        set { if (TryGetComponent(out UIRect r)) r.alpha = value; }
    }

    protected override void Sample(float factor) => value = Mathf.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UILabel mLabel;
    string mFullText = "";
    float mShown;
    bool mActive;

    /// <summary>
    /// Typing here starts only through this call, since a new effect is inactive; NGUI's
    /// TypewriterEffect also starts on its own when enabled.
    /// </summary>
    public void ResetToBeginning()
    {
        mLabel = GetComponent<UILabel>();
        mFullText = mLabel != null ? mLabel.text : "";
        mShown = 0f;
        mActive = true;
        if (mLabel != null) mLabel.text = "";
    }

    void Update()
    {
        if (!mActive) return;
        mShown += Time.deltaTime * charsPerSecond;
        int n = Mathf.Min(mFullText.Length, (int)mShown);
        // Characters are revealed by plain count, so an NGUI markup tag can show partly while
        // typing, where NGUI's effect skips whole tags.
        if (mLabel != null) mLabel.text = mFullText.Substring(0, n);
        if (n < mFullText.Length) return;
        mActive = false;
        EventDelegate.Execute(onFinished);
    }
}
