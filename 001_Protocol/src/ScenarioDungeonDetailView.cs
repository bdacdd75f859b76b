using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

// The dungeon detail panel's shared parts: entry state, reward slots and button states.
public class ScenarioDungeonDetailView
{
    const string PlayablePath = "Bg/Playable_Box";
    const string CompletePath = "Bg/Complete_Box";

    public static void CheckCanEnter(ScenarioDungeonDetailViewModel.EnterCountData enterCount, string message, Transform window)
    {
        if (window == null) return;
        var canEnter = enterCount != null && enterCount.CanEnter;
        var playable = window.Find(PlayablePath);
        if (playable != null) playable.gameObject.SetActive(canEnter);
        var complete = window.Find(CompletePath);
        if (complete == null) return;
        complete.gameObject.SetActive(!canEnter);
        var label = complete.GetComponentInChildren<UILabel>();
        if (label != null) label.text = message;
    }

    public static void UpdateRewards(Transform grid, IList<RewardData.Reward> rewards, DefItem defItem, DefPortrait defPortrait, MoneyListViewModel moneyListViewModel, Action<UIButton, RewardData.Reward> setClickAction)
    {
        for (var i = 0; i < grid.childCount; i++)
        {
            var child = grid.GetChild(i);
            var active = rewards != null && i < rewards.Count;
            child.gameObject.SetActive(active);
            if (!active) continue;
            var reward = rewards[i];
            var data = new ItemCellData { ItemNo = reward.Index, Count = (int)reward.Count };
            DefPortrait.Data portrait;
            if (reward.Type == REWARD_TYPE.ITEM)
            {
                if (defPortrait.TryGetValue(defItem.FindItemData(reward.Index).Portrait, out portrait))
                {
                    data.Atals = portrait.Atals ?? string.Empty;
                    data.SpriteName = portrait.Sprite ?? string.Empty;
                }
            }
            else
            {
                data.Atals = MoneyListViewModel.AtlasPath;
                data.SpriteName = moneyListViewModel.GetMoneyTypeIcon((MONEY_TYPE)reward.Type);
            }
            var cell = child.GetComponent<ReuseEquipSlotCell>();
            if (cell != null) cell.SetCellData(data);
            setClickAction(child.GetComponent<UIButton>(), reward);
        }
    }

    public static void SetButtonEnable(bool enable, UxElement<UIButton> button, string enableText, string disableText)
    {
        if (button.Value == null) return;
        button.Value.isEnabled = enable;
        var text = enable ? enableText : disableText;
        var label = button.Value.GetComponentInChildren<UILabel>();
        if (label != null && !string.IsNullOrEmpty(text)) label.text = text;
    }
}
