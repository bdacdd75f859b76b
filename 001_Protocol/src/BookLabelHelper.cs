using System.Collections.Generic;
using System.Linq;

// Builds the book's "where to get it" labels: the localized names joined by commas. With isColor,
// what is still open (a locked recipe, a quest not done) is shown in grey.
public class BookLabelHelper : IBookLabelHelper
{
    private const string Grey = "[808080]{0}[-]";

    private static string Join(IEnumerable<string> names) => string.Join(", ", names);

    private static string Paint(string text, bool grey, bool isColor) => isColor && grey ? string.Format(Grey, text) : text;

    public string MakeTowerLabel(short[] towers, bool isColor) =>
        Join(towers.Select(floor => string.Format(Localization.Get("TowerFloor"), floor)));

    public string MakeDailyDungeonsLabel(string[] dungeons, bool isColor) => Join(dungeons.Select(e => Localization.Get(e)));

    public string MakePartyDungeonsLabel(string[] dungeons, bool isColor) => Join(dungeons.Select(e => Localization.Get(e)));

    public string MakeScenarioDungeonsLabel(string[] dungeons, bool isColor) => Join(dungeons.Select(e => Localization.Get(e)));

    public string ShopLabel(Protocol.SHOP_TYPE shopType) => Localization.Get(shopType.ToString());

    public string MakeRecipeLabel(ICollection<Recipe> recipes, bool isColor) =>
        Join(recipes.Select(e => Paint(Localization.Get(e.Recipe_Category.ToString()), !e.IsRequireMakingLv, isColor)));

    public string MakeQuestLabel(ICollection<ItemMenuBookInfo.QuestInfo> quests, bool isColor) =>
        Join(quests.Select(e => Paint(Localization.Get(e.NameID), !e.IsDone, isColor)));
}
