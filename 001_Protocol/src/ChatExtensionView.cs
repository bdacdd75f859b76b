/*
 * Runs a collapsible chat extension panel with four tabs: emoji, macro, history and gesture. Each
 * tab is backed by a sub-view built from an injected factory. Inject receives the factories first.
 * Start then checks the serialized references, wires the open and close colliders, and creates
 * each sub-view with its tab toggle's change stream. Emoji output is appended to the chat input,
 * while macro, history and gesture output replaces it and closes the panel.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Zenject;

public class ChatExtensionView : MonoBehaviour
{
    /// <summary>
    /// Clicking it opens the panel and turns the emoji tab on.
    /// </summary>
    public Collider2D ActiveCollider;
    /// <summary>
    /// Clicking it closes the panel.
    /// </summary>
    public Collider2D CloseCollider;
    /// <summary>
    /// Shown and hidden by _active.
    /// </summary>
    public UIWidget ExtensionWidget;
    /// <summary>
    /// Chat input that receives text from the sub-views.
    /// </summary>
    public UIInput Input;
    /// <summary>
    /// Set to the localized name of whichever tab is turned on.
    /// </summary>
    public UILabel TitleLabel;

    [Header("Menus")]
    public UIToggle EmojiMenuToggle;
    public UIToggle MacroMenuToggle;
    public UIToggle ChatHistoryMenuToggle;
    public UIToggle GestureMenuToggle;

    [Header("Emoji")]
    public UIWidget EmojiPrefab;
    public UIScrollView EmojiScrollView;
    public UIGrid EmojiGrid;

    [Header("Macro")]
    public UIGrid MacroGrid;

    [Header("ChatHistory")]
    public UIGrid ChatHistoryGrid;

    [Header("Gesture")]
    public UIWidget GesturePrefab;
    public UIScrollView GestureScrollView;
    public UIGrid GestureGrid;

    /// <summary>
    /// Localization keys for the title of each tab.
    /// </summary>
    const string EmoticonLoc = "ChatMenu_Emoticon";
    const string HistoryLoc = "ChatMenu_History";
    const string MacroLoc = "ChatMenu_Macro";
    const string ActionLoc = "ChatMenu_Action";

    /// <summary>
    /// Open state of the panel; each change is written to ExtensionWidget's active state. It stays
    /// null until Start runs.
    /// </summary>
    ReactiveProperty<bool> _active;

    private ChatExtensionEmojiView.Factory _emojiViewFactory;
    private ChatExtensionEmojiView _emojiView;

    private ChatExtensionMacroView.Factory _macroFactory;
    private ChatExtensionMacroView _macroView;

    private ChatExtensionHistoryView.Factory _historyFactory;
    private ChatExtensionHistoryView _historyView;

    private ChatExtensionGestureView.Factory _gestureFactory;
    private ChatExtensionGestureView _gestureView;

    /// <summary>
    /// Zenject calls this before Start, and Start relies on these factories.
    /// </summary>
    [Inject]
    void Inject(ChatExtensionEmojiView.Factory emojiViewFactory, ChatExtensionMacroView.Factory macroFactory,
        ChatExtensionHistoryView.Factory historyFactory, ChatExtensionGestureView.Factory gestureFactory)
    {
        _emojiViewFactory = emojiViewFactory;
        _macroFactory = macroFactory;
        _historyFactory = historyFactory;
        _gestureFactory = gestureFactory;
    }

    void Start()
    {
        CheckValid();

        // Seeded from the widget's current state, so the subscription below first applies that
        // same state.
        _active = new ReactiveProperty<bool>(ExtensionWidget.gameObject.activeInHierarchy);
        _active.Subscribe(ExtensionWidget.gameObject.SetActive).AddTo(this);

        ActiveCollider.OnClickAsObservable().Subscribe(_ =>
        {
            _active.Value = true;
            EmojiMenuToggle.value = true;
        }).AddTo(this);
        CloseCollider.OnClickAsObservable().Select(_ => false).SubscribeToProperty(_active).AddTo(this);

        // Set after the subscriptions so that a panel which starts visible is hidden. If it
        // already starts hidden, the value does not change and nothing fires.
        _active.Value = false;

        // Each sub-view gets its own tab toggle stream to show or hide its content, while the line
        // after it updates the title when that tab turns on.
        _emojiView = _emojiViewFactory.Create(EmojiMenuToggle.OnChangeAsObservable(), EmojiPrefab, EmojiScrollView, EmojiGrid);
        EmojiMenuToggle.OnChangeAsObservable().Where(b => b).Select(_ => Localization.Get(EmoticonLoc)).SubscribeToLabel(TitleLabel).AddTo(this);
        // Emoji are appended so several can go into one message, and the panel stays open.
        _emojiView.Output.Subscribe(m => Input.value += m).AddTo(this);

        _macroView = _macroFactory.Create(MacroMenuToggle.OnChangeAsObservable(), MacroGrid);
        MacroMenuToggle.OnChangeAsObservable().Where(b => b).Select(_ => Localization.Get(MacroLoc)).SubscribeToLabel(TitleLabel).AddTo(this);
        // Do runs before Subscribe, so the panel closes first and then the macro text replaces the
        // whole input.
        _macroView.Output.Do(_ => _active.Value = false).Subscribe(m => Input.value = m).AddTo(this);

        _historyView = _historyFactory.Create(ChatHistoryMenuToggle.OnChangeAsObservable(), ChatHistoryGrid);
        ChatHistoryMenuToggle.OnChangeAsObservable().Where(b => b).Select(_ => Localization.Get(HistoryLoc)).SubscribeToLabel(TitleLabel).AddTo(this);
        _historyView.Output.Do(_ => _active.Value = false).Subscribe(m => Input.value = m).AddTo(this);

        _gestureView = _gestureFactory.Create(GestureMenuToggle.OnChangeAsObservable(), GesturePrefab, GestureScrollView, GestureGrid);
        GestureMenuToggle.OnChangeAsObservable().Where(b => b).Select(_ => Localization.Get(ActionLoc)).SubscribeToLabel(TitleLabel).AddTo(this);
        _gestureView.Output.Do(_ => _active.Value = false).Subscribe(m => Input.value = m).AddTo(this);
    }

    void OnEnable()
    {
        // On the first enable, OnEnable runs before Start while _active is still null. Later
        // enables reset the panel to closed.
        if (_active != null)
        {
            _active.Value = false;
        }
    }

    void CheckValid()
    {
        // Each serialized reference is passed to CheckUnassigned with its field name before Start
        // uses any of them.
        ActiveCollider.CheckUnassigned("ActiveCollider");
        CloseCollider.CheckUnassigned("CloseCollider");
        ExtensionWidget.CheckUnassigned("ExtensionWidget");
        Input.CheckUnassigned("Input");
        TitleLabel.CheckUnassigned("TitleLabel");

        EmojiMenuToggle.CheckUnassigned("EmojiMenuToggle");
        MacroMenuToggle.CheckUnassigned("MacroMenuToggle");
        ChatHistoryMenuToggle.CheckUnassigned("ChatHistoryMenuToggle");
        GestureMenuToggle.CheckUnassigned("GestureMenuToggle");

        EmojiPrefab.CheckUnassigned("EmojiPrefab");
        EmojiScrollView.CheckUnassigned("EmojiScrollView");
        EmojiGrid.CheckUnassigned("EmojiGrid");

        MacroGrid.CheckUnassigned("MacroGrid");

        ChatHistoryGrid.CheckUnassigned("ChatHistoryGrid");

        GesturePrefab.CheckUnassigned("GesturePrefab");
        GestureScrollView.CheckUnassigned("GestureScrollView");
        GestureGrid.CheckUnassigned("GestureGrid");
    }

    /// <summary>
    /// Shared with ChatExtensionMacroView. The row must have a child named ChatMessage.
    /// </summary>
    public static ChatMessage GetChatMessage(Transform tr)
    {
        return tr.Find("ChatMessage").GetComponent<ChatMessage>();
    }

    void OnDestroy()
    {
        // The sub-views hold their own subscriptions, which AddTo(this) above does not cover, so
        // they are disposed here and the fields are cleared.
        _emojiView.SafeDispose();
        _emojiView = null;

        _macroView.SafeDispose();
        _macroView = null;

        _historyView.SafeDispose();
        _historyView = null;

        _gestureView.SafeDispose();
        _gestureView = null;
    }
}
