using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The chat panel: the map's chat messages as the chat list shows them, the input with its
/// extension panel (emoji, macro, history and gesture tabs), a send button and an exit button.
/// </summary>
public class ChatView : UxView<IChatViewModelSetter>
{
    const string ChatMessagePrefabPath = "UI/Chat/ChatMessage";
    const int HistoryCount = 5;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        ChatListControl list = null;
        FrameTransform.LinkComponent("ChatList", ref list);
        // The list makes its rows from the chat message prefab, not from a row of its own.
        Object.Destroy(list.ChatMessagePrefab.gameObject);
        list.ChatMessagePrefab = Resources.Load<ChatMessage>(ChatMessagePrefabPath);
        foreach (var message in Model.ChatMessages)
            list.ProcessMessage(message);
        Model.ChatMessages.ObserveAdd().Subscribe(e => list.ProcessMessage(e.Value)).AddTo(Frame);

        // As the extension's prefab has them: its tabs, title and grids on the panel that opens,
        // each scrolled grid in its scroll view, and a cell per macro and per history line; the
        // panel's tab views are made at its Start from the container's factories.
        ChatExtensionView extension = null;
        FrameTransform.LinkComponent("Extension", ref extension);
        extension.EmojiGrid.transform.SetParent(extension.EmojiScrollView.transform, false);
        extension.GestureGrid.transform.SetParent(extension.GestureScrollView.transform, false);
        foreach (var part in new Component[] { extension.CloseCollider, extension.TitleLabel, extension.EmojiMenuToggle, extension.MacroMenuToggle,
                     extension.ChatHistoryMenuToggle, extension.GestureMenuToggle, extension.EmojiScrollView, extension.MacroGrid, extension.ChatHistoryGrid, extension.GestureScrollView })
            part.transform.SetParent(extension.ExtensionWidget.transform, false);
        // The four tabs are one group: choosing one leaves the others off.
        foreach (var tab in new[] { extension.EmojiMenuToggle, extension.MacroMenuToggle, extension.ChatHistoryMenuToggle, extension.GestureMenuToggle })
            tab.group = 1;
        // The templates, and each tab's content until its tab is chosen, are hidden.
        foreach (var hidden in new Component[] { extension.EmojiPrefab, extension.GesturePrefab, extension.EmojiScrollView, extension.MacroGrid, extension.ChatHistoryGrid, extension.GestureScrollView })
            hidden.gameObject.SetActive(false);
        for (var i = 0; i < ChatViewModel.MacroCount; i++)
        {
            var edit = extension.MacroGrid.transform.Find("Macro" + i + "/EditWidget");
            edit.GetComponent<UIInput>().label = edit.Find("Label").GetComponent<UILabel>();
        }
        for (var i = 0; i < HistoryCount; i++)
            extension.ChatHistoryGrid.transform.Find("History" + i);
        Resolve<DiContainer>().Inject(extension);

        FrameTransform.LinkClick("ButtonSend", () => Send(extension.Input));
        extension.Input.OnSubmitAsObservable().Subscribe(_ => Send(extension.Input)).AddTo(Frame);
        FrameTransform.LinkClick("ButtonExit", () => Model.ClickExit.Execute());
    }

    void Send(UIInput input)
    {
        Model.OnSend().Execute(input.value);
        input.value = string.Empty;
    }
}
