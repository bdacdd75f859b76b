using System.Collections.Generic;
using System.Linq;
using Protocol;
using Zenject;

// Builds the book's "where to get it" labels: the localized names joined by commas. With isColor,
// what is still open (a locked recipe, a quest not done, a dungeon or tower floor not cleared) is
// shown in grey.
public class BookLabelHelper : IBookLabelHelper
{
    private const string Grey = "[808080]{0}[-]";

    private readonly DefDungeon _defDungeon;
    private readonly ClearRecoredModel _clearRecoredModel;

    public BookLabelHelper(DefDungeon defDungeon, [Inject(Id = "MAIN")] ClearRecoredModel clearRecoredModel)
    {
        _defDungeon = defDungeon;
        _clearRecoredModel = clearRecoredModel;
    }

    private bool IsOpen(DefDungeon.BaseData dungeon) => !_clearRecoredModel.Datas.ContainsKey(dungeon.Index);

    // A name stays open while no dungeon of that name is cleared.
    private string MakeDungeonsLabel<T>(DUNGEON_TYPE type, string[] dungeons, bool isColor) where T : DefDungeon.BaseData =>
        Join(dungeons.Select(e => Paint(Localization.Get(e), _defDungeon.GetDungeonDatas<T>(type).Where(d => d.NameId == e).All(IsOpen), isColor)));

    private static string Join(IEnumerable<string> names) => string.Join(", ", names);

    private static string Paint(string text, bool grey, bool isColor) => isColor && grey ? string.Format(Grey, text) : text;

    public string MakeTowerLabel(short[] towers, bool isColor) =>
        Join(_defDungeon.GetDungeonDatas<DefDungeon.Tower.Data>(DUNGEON_TYPE.TOWER).Where(d => towers.Contains(d.Stage))
            .Select(d => Paint(Localization.Get(d.NameId), IsOpen(d), isColor)));

    public string MakeDailyDungeonsLabel(string[] dungeons, bool isColor) => MakeDungeonsLabel<DefDungeon.Daily.Data>(DUNGEON_TYPE.DAILY, dungeons, isColor);

    public string MakePartyDungeonsLabel(string[] dungeons, bool isColor) => MakeDungeonsLabel<DefDungeon.Party.Data>(DUNGEON_TYPE.PARTY, dungeons, isColor);

    public string MakeScenarioDungeonsLabel(string[] dungeons, bool isColor) => MakeDungeonsLabel<DefDungeon.Scenario.Data>(DUNGEON_TYPE.SCENARIO, dungeons, isColor);

    public string ShopLabel(Protocol.SHOP_TYPE shopType) => Localization.Get(shopType.ToString());

    public string MakeRecipeLabel(ICollection<Recipe> recipes, bool isColor) =>
        Join(recipes.Select(e => Paint(Localization.Get(e.Recipe_Category.ToString()), !e.IsRequireMakingLv, isColor)));

    public string MakeQuestLabel(ICollection<ItemMenuBookInfo.QuestInfo> quests, bool isColor) =>
        Join(quests.Select(e => Paint(Localization.Get(e.NameID), !e.IsDone, isColor)));
}
