/*
 * Builds label text for towers, for daily, party and scenario dungeons, and for recipes and
 * quests, each taking an isColor flag, plus a shop type's label.
 */
using System.Collections.Generic;

public interface IBookLabelHelper
{
    string MakeTowerLabel(short[] towers, bool isColor);
    string MakeDailyDungeonsLabel(string[] dungeons, bool isColor);
    string MakePartyDungeonsLabel(string[] dungeons, bool isColor);
    string MakeScenarioDungeonsLabel(string[] dungeons, bool isColor);
    string ShopLabel(Protocol.SHOP_TYPE shopType);
    string MakeRecipeLabel(ICollection<Recipe> recipes, bool isColor);
    string MakeQuestLabel(ICollection<ItemMenuBookInfo.QuestInfo> quests, bool isColor);
}
