/*
 * Builds one slot model per party-type group from the group table, keyed by group index. The view
 * reads these slots and writes the picked index back into SelectedDungeonGroupIndex.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Protocol;
using UniRx;

// The party dungeon screen: one slot per party dungeon group, and the group picked (0 for none).
public class PartyDungeonViewModel : ViewModel, IContentsViewModel
{
    /// <summary>
    /// ContentsTypes returns this same array, which ties the screen to DUNGEON_PARTY contents.
    /// </summary>
    readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.DUNGEON_PARTY };

    public PartyDungeonViewModel(DefDungeon.GroupInfo defGroupInfo, DefDungeon.Party defParty, DefEnterCount defEnterCount, EnterCountModel enterCountModel)
    {
        DungeonSlotModels = defGroupInfo.Values
            .Where(e => e.DungeonType == DUNGEON_TYPE.PARTY)
            .ToDictionary(e => e.Index, e => new PartyDungeonSlotModel(e, defParty, defEnterCount, enterCountModel));
    }

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }
    public Dictionary<int, PartyDungeonSlotModel> DungeonSlotModels { get; private set; }
    public ReactiveProperty<int> SelectedDungeonGroupIndex { get; } = new ReactiveProperty<int>(0);
}
