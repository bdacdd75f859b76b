/*
 * Redraws every panel from the model's list on each member added or on a list reset, so panels
 * follow the list by position: the first entry fills Member_1, the second Member_2, and so on. The
 * subscription lasts from frame load to frame unload, and the first Refresh at load shows entries
 * already present.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// The party member HUD: one panel per party member other than the unit, with its name and level.
/// Panels past the member count are hidden.
/// </summary>
public class MainHudPartyMemberView : UxView<IMainHudPartyMemberViewModelSetter>
{
    /// <summary>
    /// Panel names count from 1, so index i looks up Member_{i+1}; with four panels, members past
    /// the fourth are not shown.
    /// </summary>
    private const int _panelCount = 4;
    private const string _panelPathFormat = "Grid/Member_{0}";
    private const string _nameLabelPath = "Name_Label";
    private const string _levelLabelPath = "Level_Label";

    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        Model.PartyMemberHudInfos.ObserveAdd().Select(_ => Unit.Default)
            .Merge(Model.PartyMemberHudInfos.ObserveReset())
            .Subscribe(_ => Refresh()).AddTo(_disposableFrame);
        Refresh();
    }

    private void Refresh()
    {
        for (var i = 0; i < _panelCount; i++)
        {
            var panel = FrameTransform.Find(string.Format(_panelPathFormat, i + 1));
            // A panel missing from the frame is skipped, and the rest are still filled.
            if (panel == null)
                continue;
            // With two members, panels 1 and 2 show and panels 3 and 4 are hidden.
            var active = i < Model.PartyMemberHudInfos.Count;
            panel.gameObject.SetActive(active);
            if (!active)
                continue;

            var info = Model.PartyMemberHudInfos[i];
            UILabel nameLabel = null, levelLabel = null;
            if (panel.LinkComponent(_nameLabelPath, ref nameLabel))
                nameLabel.text = info.Name;
            if (panel.LinkComponent(_levelLabelPath, ref levelLabel))
                levelLabel.text = StrBuilder.AppendFormatThis(Localization.Get("PortraitLevel_Title"), info.Level);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // The frame's subscriptions end here, but the container is kept for the next load;
        // termination disposes it for good.
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
    }
}
