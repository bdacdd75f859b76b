/*
 * Drives one answer button of the daily quiz. SetInfos resets the button, shows a localized
 * candidate label and wires a click that sends the answer through the view model, runs OnClick and
 * reveals a mark. IsCorrect, set from outside, chooses between the O and X sprites, and each
 * sprite plays its own scale tween. Components are fetched in Awake, so SetInfos and State need
 * Awake to have run first.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class QuizButton : MonoBehaviour
{
    [SerializeField] UILabel _label;
    [SerializeField] UISprite _oSprite;
    [SerializeField] UISprite _xSprite;

    UIButton _button;
    BoxCollider2D _collider2D;
    UILocalize _labelLocal;
    TweenScale _oTweenScale;
    TweenScale _xTweenScale;
    
    /// <summary>
    /// Read by the click handler when the click happens, so the latest SetInfos call decides which
    /// index is sent.
    /// </summary>
    int _childIndex;

    public bool IsCorrect { get; set; }
    public Action OnClick { get; set; }
    public DailyQuizViewModel Model { private get; set; }
    
    public void SetInfos(int childIndex, int localIndex)
    {
        Clear();
        State = UIButtonColor.State.Normal;
        _childIndex = childIndex;
        if (_labelLocal != null)
        {
            // The candidate's localization ID becomes the key, and the text is fetched right away.
            _labelLocal.key = localIndex.ToString();
            _label.text = Localization.Get(_labelLocal.key);
        }

        if (_button == null) return;

        // Clearing first stops repeated SetInfos calls from stacking handlers.
        _button.onClick.Clear();
        EventDelegate.Add(_button.onClick, () =>
        {
            Model.SendAnswer(_childIndex);
            OnClick?.Invoke();
            ShowAnswerSprite();
        });
    }
    
    public UIButtonColor.State State
    {
        get => _button.state;
        set
        {
            if (_button == null) return;
            _button.SetState(value, true);
            // Only Disabled switches the collider off; every other state turns it back on.
            _collider2D.enabled = value != UIButtonColor.State.Disabled;
        }
    }

    public void ShowAnswerSprite()
    {
        _oSprite.gameObject.SetActive(IsCorrect);
        if (IsCorrect)
        {
            _oTweenScale.ResetToBeginning();
            _oTweenScale.PlayForward();
        }

        _xSprite.gameObject.SetActive(!IsCorrect);
        if (IsCorrect) return;
        _xTweenScale.ResetToBeginning();
        _xTweenScale.PlayForward();
    }

    /// <summary>
    /// Unlike ShowAnswerSprite, this leaves the X sprite alone and only shows the O mark when
    /// correct.
    /// </summary>
    public void ShowSpriteIfCorrect()
    {
        _oSprite.gameObject.SetActive(IsCorrect);
        if (!IsCorrect) return;
        _oTweenScale.ResetToBeginning();
        _oTweenScale.PlayForward();
    }

    public void Clear()
    {
        _label.text = string.Empty;
        if (_labelLocal != null)
        {
            _labelLocal.key = string.Empty;
        }

        if (_button != null)
        {
            _button.onClick.Clear();
        }

        if (_oSprite != null)
        {
            _oSprite.gameObject.SetActive(false);
        }
        if (_xSprite != null)
        {
            _xSprite.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        _button = GetComponent<UIButton>();
        if (_button != null)
        {
            // Hover uses the default color, so hovering leaves the tint unchanged.
            _button.hover = _button.defaultColor;
        }

        if (_label != null)
        {
            _labelLocal = _label.GetComponent<UILocalize>();
        }

        _collider2D = GetComponent<BoxCollider2D>();

        if (_oSprite != null)
        {
            _oTweenScale = _oSprite.GetComponent<TweenScale>();
        }

        if (_xSprite != null)
        {
            _xTweenScale = _xSprite.GetComponent<TweenScale>();
        }
    }
}
