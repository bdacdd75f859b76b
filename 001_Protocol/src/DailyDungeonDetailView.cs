/*
 * Static helpers that each find one element of a detail window by path and bind it. Button and
 * label subscriptions are added to the frame's GameObject, so they end when it is destroyed, while
 * the illustration and title setters write once. Each helper returns without doing anything when
 * its element is not found.
 */
using UniRx;
using UnityEngine;

// The dungeon detail panel's shared parts: close button, title, explanation, required power and illustration.
public class DailyDungeonDetailView
{
    const string IllustPath = "Bg/Illust";
    const string TitlePath = "Bg/TitleLabel";

    public static void BackButtonSubscribe(Transform frame, UxElement<UIButton> backButton, IDungeonDetailViewModel model)
    {
        if (backButton.Link(frame) == null) return;
        backButton.Value.OnClickAsObservable().Subscribe(_ => model.SetVisible(false)).AddTo(frame.gameObject);
    }

    public static void TitleLabelSubscribe(Transform frame, UxElement<UILabel> label, DefDungeon.GroupInfo defGroupInfo, PartyDungeonViewModel viewModel)
    {
        GroupTextSubscribe(frame, label, defGroupInfo, viewModel, e => e.NameId);
    }

    public static void ExplainLabelSubscribe(Transform frame, UxElement<UILabel> label, DefDungeon.GroupInfo defGroupInfo, PartyDungeonViewModel viewModel)
    {
        GroupTextSubscribe(frame, label, defGroupInfo, viewModel, e => e.ExplainId);
    }

    /// <summary>
    /// Shared by the title and explanation labels. On each selected group index, the label shows
    /// the localized text of the key that the selector picks, or an empty string when the group
    /// table has no row for that index.
    /// </summary>
    static void GroupTextSubscribe(Transform frame, UxElement<UILabel> label, DefDungeon.GroupInfo defGroupInfo, PartyDungeonViewModel viewModel, System.Func<DefDungeon.GroupInfo.Data, string> key)
    {
        if (label.Link(frame) == null) return;
        viewModel.SelectedDungeonGroupIndex.Subscribe(index =>
        {
            DefDungeon.GroupInfo.Data data;
            label.Value.text = defGroupInfo.TryGetValue(index, out data) ? Localization.Get(key(data)) : string.Empty;
        }).AddTo(frame.gameObject);
    }

    public static void NeedPowerLabelSubscribe(Transform frame, UxElement<UILabel> label, IDungeonDetailViewModel model)
    {
        if (label.Link(frame) == null) return;
        model.NeedBattlePower.Subscribe(e => label.Value.text = StrBuilder.ToNumberString(e)).AddTo(frame.gameObject);
    }

    public static void SetDungeonIllust(Transform window, DefPortrait defPortrait, IAtlasPool atlasPool, IDungeonData data)
    {
        UISprite illust = null;
        // A null window or a missing illustration sprite leaves everything unchanged.
        if (window == null || !window.LinkComponent(IllustPath, ref illust, false)) return;
        DefPortrait.Data portrait;
        UIAtlas atlas;
        // Any missing piece (no data, no portrait row, or no atlas) clears the sprite name but
        // keeps whatever atlas was set before.
        if (data != null && defPortrait.TryGetValue(data.Portrait, out portrait) && atlasPool.TryGetAtlas(portrait.Atals, out atlas))
        {
            illust.atlas = atlas;
            illust.spriteName = portrait.Sprite;
        }
        else
        {
            illust.spriteName = string.Empty;
        }
    }

    public static void SetTitleLabel(Transform window, IDungeonData data)
    {
        UILabel title = null;
        if (window == null || !window.LinkComponent(TitlePath, ref title, false)) return;
        title.text = data == null ? string.Empty : Localization.Get(data.NameId);
    }
}
