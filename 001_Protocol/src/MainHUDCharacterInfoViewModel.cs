/*
 * Holds the character info panel's state as plain settable values, reactive properties and
 * commands, with no logic of its own, so whatever fills it and the views bound to it decide what
 * each value means. Reactive properties push each new value to their subscribers, but the two
 * dictionaries raise no events, so the matching WhenRefresh commands are what tells a view to
 * redraw them.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

// The character info panel: the unit shown, its name, level, exp bar, stat or history list, set bonuses and preview.
public class MainHUDCharacterInfoViewModel : ViewModel, IContentsViewModel
{
    /// <summary>
    /// The panel's tabs, numbered Basic 0, Advance 1 and History 2 by declaration order, as
    /// OnClickButtonCategory carries them.
    /// </summary>
    public enum Category
    {
        Basic,
        Advance,
        History,
    }

    /// <summary>
    /// The panel answers to both the character info and the bag menu contents; ContentsTypes hands
    /// out this same array, so a write into it changes what this instance reports.
    /// </summary>
    readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.CHARACTER_INFO, CONTENTS_TYPE.BAG_MENU };

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }

    public IUnit Unit { get; set; }
    public InventoryStorage InventoryStorage { get; set; }

    public ReactiveProperty<string> CharacterName { get; } = new ReactiveProperty<string>(string.Empty);
    public ReactiveProperty<float> ExpRate { get; } = new ReactiveProperty<float>();
    public ReactiveProperty<long> ExpMax { get; } = new ReactiveProperty<long>();
    public ReactiveProperty<long> Exp { get; } = new ReactiveProperty<long>();
    public ReactiveProperty<Vector3> PreviewPos { get; } = new ReactiveProperty<Vector3>();
    public ReactiveProperty<Vector2> PreviewSize { get; } = new ReactiveProperty<Vector2>();
    /// <summary>
    /// Starts true, unlike the other properties, which start at an empty string or their type's
    /// default.
    /// </summary>
    public ReactiveProperty<bool> VisibleWidgetRight { get; } = new ReactiveProperty<bool>(true);
    public ReactiveProperty<string> SetItemLvName { get; } = new ReactiveProperty<string>(string.Empty);
    public ReactiveProperty<string> SetItemEquipNeedLvName { get; } = new ReactiveProperty<string>(string.Empty);

    public Dictionary<string, string> DefaultInfos { get; } = new Dictionary<string, string>();
    public Dictionary<string, string> Abils { get; } = new Dictionary<string, string>();
    public ReactiveCommand<bool> WhenRefreshdefaultInfos { get; } = new ReactiveCommand<bool>();
    public ReactiveCommand<bool> WhenRefreshAbils { get; } = new ReactiveCommand<bool>();
    public ReactiveCommand UnitModelChanged { get; } = new ReactiveCommand();
    public ReactiveCommand InventoryPropertyChanged { get; } = new ReactiveCommand();

    public ReactiveCommand OnClickButtonBattlePowerDistribution { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonSet1 { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonSet2 { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonBg { get; } = new ReactiveCommand();
    public ReactiveCommand<Category> OnClickButtonCategory { get; } = new ReactiveCommand<Category>();
    public ReactiveCommand<Protocol.WEAR_POS> OnClickSlotCell { get; } = new ReactiveCommand<Protocol.WEAR_POS>();
}
