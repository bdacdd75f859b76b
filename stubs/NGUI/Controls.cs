// Stand-in for NGUI's input side (UICamera, UIEventListener, UIButtonColor, UIButton, UIToggle, UIInput, UIProgressBar, UIScrollBar).
// The host delivers input with UICamera.Click(go), UICamera.Press(go, pressed), UICamera.Submit(go) and UICamera.Drag(go, delta).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 pos; }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    static Camera mCamera;
    public static Camera currentCamera { get => mCamera != null ? mCamera : Camera.main; set => mCamera = value; }
    public static Camera mainCamera => currentCamera;

    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        if (go.TryGetComponent(out Collider2D c2) && !c2.enabled) return false;
        return !go.TryGetComponent(out Collider c) || c.enabled;
    }

    public static void Click(GameObject go) { if (Reachable(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
    public static void Press(GameObject go, bool pressed) { if (Reachable(go)) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); }
    public static void Submit(GameObject go) { if (Reachable(go)) go.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver); }
    public static void Drag(GameObject go, Vector2 delta) { if (Reachable(go)) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); }
    // A touch that no widget takes goes to the fall-through object, at the touch's screen point.
    public static GameObject fallThrough;
    public static void Tap(Vector2 screenPosition) { currentTouch.pos = screenPosition; Click(fallThrough); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() => onClick?.Invoke(gameObject);
    void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);

    public static UIEventListener Get(GameObject go) => go.TryGetComponent(out UIEventListener l) ? l : go.AddComponent<UIEventListener>();
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public Color defaultColor = Color.white, hover = new Color(0.88f, 0.78f, 0.59f), pressed = new Color(0.72f, 0.64f, 0.48f), disabledColor = Color.grey;
    protected State mState = State.Normal;

    public State state { get => mState; set => SetState(value, false); }

    /// <summary>
    /// The instant argument is ignored in this stub and the widget's color changes at once, where
    /// NGUI's UIButtonColor fades it over its duration unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        mState = state;
        if (TryGetComponent(out UIWidget w)) w.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : defaultColor;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Enablement here is only the enabled flag and the Disabled state; NGUI's UIButton reads the
    /// collider's enabled flag, and its setter turns the collider on or off, which this stub leaves
    /// untouched.
    /// </summary>
    public bool isEnabled { get => enabled && mState != State.Disabled; set => SetState(value ? State.Normal : State.Disabled, false); }

    void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

    void OnClick()
    {
        if (!isEnabled) return;
        var last = current; current = this;
        try { EventDelegate.Execute(onClick); } finally { current = last; }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // The active toggles of one group other than 0 are one choice: the one turning on turns the others off, and a click on it leaves it on.
    public int group;
    bool mValue;

    public bool value { get => mValue; set => Set(value); }

    public void Set(bool state, bool notify = true)
    {
        if (mValue == state) return;
        mValue = state;
        if (state && group != 0)
            foreach (var other in FindObjectsOfType<UIToggle>()) if (other != this && other.group == group) other.Set(false, notify);
        if (!notify) return;
        var last = current; current = this;
        try { EventDelegate.Execute(onChange); } finally { current = last; }
    }

    void OnClick() { if (enabled && !(mValue && group != 0)) value = !value; }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public List<EventDelegate> onChange = new List<EventDelegate>(), onSubmit = new List<EventDelegate>();
    UILabel mLabel;
    string mValue = "";

    public UILabel label { get => mLabel != null ? mLabel : mLabel = GetComponentInChildren<UILabel>(true); set => mLabel = value; }

    public string value
    {
        get => mValue;
        set
        {
            value ??= "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            Fire(onChange);
        }
    }

    public void Submit() => Fire(onSubmit);
    void OnSubmit() => Submit();

    void Fire(List<EventDelegate> list)
    {
        var last = current; current = this;
        try { EventDelegate.Execute(list); } finally { current = last; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    /// <summary>
    /// Only the clamped number is kept here; NGUI's progress bar also redraws and runs its onChange
    /// list.
    /// </summary>
    public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

public class UIScrollBar : UIProgressBar { }
