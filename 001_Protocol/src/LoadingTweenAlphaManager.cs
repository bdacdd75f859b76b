/*
 * Cycles a loading screen's tweens. Show fades the chosen texture in and the others out, and gives
 * every label the localized text for the index. Each label then fades in from zero, and one timer
 * restarts that calls Next after keep plus fade time. Indexes wrap both ways, and Dispose stops
 * the timer.
 */
using System;
using UniRx;
using UnityEngine;

// Shows one loading texture and one numbered introduction text at a time, fading to the next after keepTime.
public class LoadingTweenAlphaManager : IDisposable
{
    readonly TweenAlpha[] _textures;
    readonly TweenAlpha[] _labels;
    readonly string _localizationPrefix;
    readonly int _localizationCount;
    readonly float _keepTime;
    readonly float _fadeTime;
    /// <summary>
    /// Current indexes, kept within range by Show.
    /// </summary>
    int _textureIndex, _textIndex;
    /// <summary>
    /// Starts as an empty disposable so Show and Dispose can dispose it before any timer exists.
    /// </summary>
    IDisposable _timer = Disposable.Empty;

    public LoadingTweenAlphaManager(TweenAlpha[] textures, TweenAlpha[] labels, string localizationPrefix, int localizationCount, float keepTime, float fadeTime)
    {
        _textures = textures;
        _labels = labels;
        _localizationPrefix = localizationPrefix;
        _localizationCount = localizationCount;
        _keepTime = keepTime;
        _fadeTime = fadeTime;
    }

    public void Start() => Show(0, 0);
    /// <summary>
    /// Texture and text advance together but wrap apart: with 3 textures and 5 texts, three Nexts
    /// from Start give texture 0 and text 3.
    /// </summary>
    public void Next() => Show(_textureIndex + 1, _textIndex + 1);
    public void Prev() => Show(_textureIndex - 1, _textIndex - 1);

    void Show(int textureIndex, int textIndex)
    {
        _textureIndex = Wrap(textureIndex, _textures.Length);
        _textIndex = Wrap(textIndex, _localizationCount);
        for (int i = 0; i < _textures.Length; ++i) Fade(_textures[i], i == _textureIndex);
        foreach (var label in _labels)
        {
            // The key is the prefix followed by the index number. A label without a UILabel keeps
            // its text but is still faded.
            if (label.TryGetComponent(out UILabel text)) text.text = Localization.Get(_localizationPrefix + _textIndex);
            // Set to zero first because Fade starts from the current value, so every label fades
            // in from transparent.
            label.value = 0f;
            Fade(label, true);
        }
        // Dropping the old timer means Start, Next or Prev restart the countdown instead of
        // stacking timers.
        _timer.Dispose();
        // The timer calls Next, which calls Show and sets a new timer, so the cycle runs until
        // Dispose.
        _timer = Observable.Timer(TimeSpan.FromSeconds(_keepTime + _fadeTime)).Subscribe(_ => Next());
    }

    void Fade(TweenAlpha tween, bool visible)
    {
        // Starting from the current value lets a fade cut off midway continue without a jump.
        tween.from = tween.value;
        tween.to = visible ? 1f : 0f;
        tween.duration = _fadeTime;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// The second modulo handles negatives: Wrap(-1, 3) is (-1 % 3 + 3) % 3 = 2. A count of zero or
    /// less gives 0.
    /// </summary>
    static int Wrap(int index, int count) => count <= 0 ? 0 : (index % count + count) % count;

    public void Dispose() => _timer.Dispose();
}
