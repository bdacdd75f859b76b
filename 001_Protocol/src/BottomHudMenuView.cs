using System;
using UniRx;
using Zenject;

/// <summary>
/// The bottom bar, shown when the map starts: the menu button that opens and closes the HUD menu,
/// the chat button and the chat strip with the last message (shown while the controller lets it),
/// and the exp and gold the unit gains.
/// </summary>
public class BottomHudMenuView : UxView<IBottomHudMenuViewModelSetter>, IInitializable
{
    public void Initialize()
    {
        ((ViewModel) Model).SetVisible(true, false);
    }

    protected override void OnFrameLoaded()
    {
        var chat = FrameTransform.Find("Chat");
        Model.VisibleChat.Subscribe(e => chat.gameObject.SetActive(e)).AddTo(Frame);
        Model.ChatMessages.ObserveAdd().Subscribe(e => chat.SetLabel("Message", e.Value.GetNameAndContents())).AddTo(Frame);
        FrameTransform.LinkClick("ButtonChat", () => Model.OnClickChat().Execute(Unit.Default));
        var menu = Resolve<MainHudMenuViewModel>();
        FrameTransform.LinkClick("ButtonMenu", () => menu.SetVisible(!menu.IsVisible, false));
        Model.WhenGetExp.Where(e => e != 0).Subscribe(e => FrameTransform.SetLabel("GetExp", string.Format(Localization.Get("GET_EXP"), e))).AddTo(Frame);
        Model.WhenGetMoney.Where(e => e != 0).Subscribe(e => FrameTransform.SetLabel("GetMoney", string.Format(Localization.Get("GET_GOLD"), e))).AddTo(Frame);
    }
}
