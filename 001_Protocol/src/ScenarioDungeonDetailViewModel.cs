/*
 * Holds the reactive state behind a scenario dungeon detail panel: clear grades and entry counts
 * per difficulty, the selected dungeon and difficulty, battle power figures, rewards, sweep cost
 * and entry or sweep eligibility. The properties are plain ReactiveProperty or ReactiveDictionary
 * containers that other code writes and views observe. Apart from seeding the two dictionaries in
 * the constructor, this class computes none of these values itself. Setting
 * SelectedRewardItemIndex is the one write with a side effect: it opens or hides the item tooltip
 * through the shared ItemInfoViewModel, using whatever ClickObject currently holds as the anchor.
 */
using System;
using Protocol;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class ScenarioDungeonDetailViewModel : ViewModel,
                                              IDungeonDetailViewModel
{
    /// <summary>
    /// Pairs an entry-limit definition with the number of entries already used for one difficulty.
    /// A null definition makes it report zero remaining entries and no entry allowed.
    /// </summary>
    public class EnterCountData
    {
        public EnterCountData(DefEnterCount.Data _def, int count)
        {
            DefData = _def;
            Count = count;
        }

        public DefEnterCount.Data DefData { get; private set; }

        public int Count { get; private set; }

        /// <summary>
        /// True only while the used entries are below the limit. For example, a limit of 3 with
        /// Count 2 gives true, and Count 3 gives false.
        /// </summary>
        public bool CanEnter
        {
            get
            {
                if (DefData == null)
                {
                    return false;
                }

                return DefData.EnterCount > Count;
            }
        }

        /// <summary>
        /// Formats the result as remaining/limit, clamping remaining at zero so an overused count
        /// never shows as negative. For example, limit 3 with Count 5 gives "0/3", and limit 5 with
        /// Count 2 gives "3/5".
        /// </summary>
        public override string ToString()
        {
            if (DefData == null)
            {
                return "0/0";
            }

            return string.Format("{0}/{1}", Mathf.Max(0, DefData.EnterCount - Count), DefData.EnterCount);
        }

        /// <summary>
        /// Returns the same clamped remaining count that ToString shows first, or 0 when there is
        /// no definition.
        /// </summary>
        public int GetRestEnterCount()
        {
            if (DefData == null)
            {
                return 0;
            }

            return Mathf.Max(0, DefData.EnterCount - Count);
        }
    }

    private readonly ItemInfoViewModel _itemInfoViewModel;
    /// <summary>
    /// Seeded in the constructor with NONE for each kept difficulty, so views can bind to a fixed
    /// key set before any clear data arrives.
    /// </summary>
    private readonly ReactiveDictionary<MAP_DIFFICULTY, CLEAR_RESULT_GRADE> _clearResultGrades = new ReactiveDictionary<MAP_DIFFICULTY, CLEAR_RESULT_GRADE>();
    private ReactiveProperty<Dictionary<MAP_DIFFICULTY, DefDungeon.Scenario.Data>> _difficultyDungeonDefs
        = new ReactiveProperty<Dictionary<MAP_DIFFICULTY, DefDungeon.Scenario.Data>>();

    private readonly ReactiveDictionary<MAP_DIFFICULTY, EnterCountData> _enterCounts =
        new ReactiveDictionary<MAP_DIFFICULTY, EnterCountData>();

    private readonly ReactiveProperty<string> _curEnterCountString = new ReactiveProperty<string>();
    private readonly ReactiveProperty<int> _selectedDungeonIndex = new ReactiveProperty<int>();
    private readonly ReactiveProperty<MAP_DIFFICULTY> _selectedDungeonDifficulty = new ReactiveProperty<MAP_DIFFICULTY>();
    private readonly ReactiveProperty<int> _myBattlePower = new ReactiveProperty<int>();
    private readonly ReactiveProperty<int> _needBattlePower = new ReactiveProperty<int>();
    private readonly ReactiveProperty<IList<RewardData.Reward>> _rewardItems = new ReactiveProperty<IList<RewardData.Reward>>();
    private readonly ReactiveProperty<int> _singleSweepCost = new ReactiveProperty<int>();
    private readonly ReactiveProperty<TRY_ENTER_DUNGEON_RESULT> _canEnterDungeon
        = new ReactiveProperty<TRY_ENTER_DUNGEON_RESULT>();
    private readonly ReactiveProperty<bool> _canSweep = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<List<ItemCellData>> _rewardItemCellData = new ReactiveProperty<List<ItemCellData>>(new List<ItemCellData>());

    public ScenarioDungeonDetailViewModel(ItemInfoViewModel itemInfoViewModel)
    {
        _itemInfoViewModel = itemInfoViewModel;

        // Keys are created only for difficulties other than NONE that are not above HARD,
        // which depends on the enum's numeric order. No other difficulty gets an entry in either
        // dictionary.
        foreach (MAP_DIFFICULTY mapType in System.Enum.GetValues(typeof(MAP_DIFFICULTY)))
        {
            if (mapType == MAP_DIFFICULTY.NONE ||
                mapType > MAP_DIFFICULTY.HARD)
            {
                continue;
            }

            _clearResultGrades.Add(mapType, CLEAR_RESULT_GRADE.NONE);
            // Seeds each entry with a new definition object rather than null, so the null branches
            // in EnterCountData are not taken for seeded entries.
            _enterCounts.Add(mapType, new EnterCountData(new DefEnterCount.Data(), 0));
        }
    }

    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }

    public ReactiveDictionary<MAP_DIFFICULTY, CLEAR_RESULT_GRADE> ClearResultGrades
    {
        get { return _clearResultGrades; }
    }

    public IReactiveProperty<Dictionary<MAP_DIFFICULTY, DefDungeon.Scenario.Data>> DifficultyDungeonDefs
    {
        get { return _difficultyDungeonDefs; }
    }

    public ReactiveDictionary<MAP_DIFFICULTY, EnterCountData> EnterCounts
    {
        get { return _enterCounts; }
    }

    public IReactiveProperty<string> CurrentEnterCountString
    {
        get { return _curEnterCountString; }
    }

    public IReactiveProperty<int> SelectedDungeonIndex
    {
        get { return _selectedDungeonIndex; }
    }

    public IReactiveProperty<MAP_DIFFICULTY> SelectedDungeonDifficulty
    {
        get { return _selectedDungeonDifficulty; }
    }

    public IReactiveProperty<int> MyBattlePower
    {
        get { return _myBattlePower; }
    }

    public IReactiveProperty<int> NeedBattlePower
    {
        get { return _needBattlePower; }
    }

    public IReactiveProperty<IList<RewardData.Reward>> RewardItems
    {
        get { return _rewardItems; }
    }

    public IReactiveProperty<int> SingleSweepCost
    {
        get { return _singleSweepCost; }
    }

    public IReactiveProperty<TRY_ENTER_DUNGEON_RESULT> CanEnterSelectedDungeon
    {
        get { return _canEnterDungeon; }
    }

    public IReactiveProperty<bool> CanSweep
    {
        get { return _canSweep; }
    }

    /// <summary>
    /// Write-only: assigning an item index shows or hides that item's tooltip at once, and there is
    /// no stored value to read back.
    /// </summary>
    public int SelectedRewardItemIndex
    {
        set
        {
            ShowItemInfo(value);
        }
    }

    public UIWidget ClickObject
    {
        get; set;
    }

    public IObservable<List<ItemCellData>> RewardItemCellData
    {
        get { return _rewardItemCellData; }
    }

    /// <summary>
    /// Replaces the contents of the list the property already holds instead of assigning a new
    /// list, so observers keep the same list instance.
    /// </summary>
    public void SetRewardItemCellData(List<ItemCellData> datas)
    {
        _rewardItemCellData.Value.Clear();
        _rewardItemCellData.Value.AddRange(datas);
    }

    /// <summary>
    /// Index 0 stands for no item and hides the tooltip. Any other index resets the tooltip, points
    /// it at the DefItem table, and shows it anchored at ClickObject with portrait, explanation and
    /// collection-button sections. The collection-button subscription is added to the tooltip
    /// model's own Disposable, so its lifetime follows that model rather than this one.
    /// </summary>
    private void ShowItemInfo(int itemIndex)
    {
        if (itemIndex == 0)
        {
            _itemInfoViewModel.HideItemInfo();
            return;
        }

        _itemInfoViewModel.ResetData();
        _itemInfoViewModel.ItemRefTable.Value = typeof(DefItem);
        _itemInfoViewModel.ShowItemInfo(ClickObject, itemIndex, new[] {
            ItemInfoView.Type.ItemPortrait,
            ItemInfoView.Type.Explain,
            ItemInfoView.Type.ButtonCollection
        });

        // 도감 보기 버튼 클릭시
        _itemInfoViewModel.ButtonCollection
            .Subscribe(_ => OnClickItemInfoButtonCollection())
            .AddTo(_itemInfoViewModel.Disposable);
    }

    private static void OnClickItemInfoButtonCollection()
    {
        Debug.Log("Clicked. Library");
    }
}
