// The stand-in game server's unit transactions: the NFY_UNIT_TRAN notice it sends on the map service, and the changes to a character's state (money, items, exp, enter counts, history, rewards) that each put their event in it.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private static readonly string[] ItemTables = { "Item_Equip", "Item_Accessory", "Item_Consume", "Item_Material", "Item_Jewel", "Item_Piece", "Item_Card" };
        private static readonly Random Dice = new Random();

        // Sent on the map service: the transaction's type, then its count of events, each a kind and its struct.
        private class Notice
        {
            public STREAM_TYPE Type = STREAM_TYPE.NFY_UNIT_TRAN;
            public UNIT_TRAN_TYPE TranType;
            public List<Event> Events = new List<Event>();
        }

        private class Event
        {
            public UNIT_TRAN_EVENT_TYPE Type;
            public object Changed;
        }

        // The answer to a request the client sends without waiting for one.
        private static readonly Notice Taken = new Notice();

        private static void Add(Notice notice, UNIT_TRAN_EVENT_TYPE type, object changed) => notice.Events.Add(new Event { Type = type, Changed = changed });

        // A refusal changes nothing: the notice goes out empty and of no transaction type (the gacha
        // screen drops its per-purchase watch only after a SHOP_BUY that gave items), and the server
        // says why.
        private static Notice Refuse(STREAM_TYPE request, string why)
        {
            Console.WriteLine($"refused {request}: {why}");
            return new Notice();
        }

        private static long Money(Character character, MONEY_TYPE type) => character.Unit._kContMoney.TryGetValue(type, out var value) ? value : 0;

        private static void AddMoney(Character character, Notice notice, MONEY_TYPE type, long amount)
        {
            var prev = Money(character, type);
            character.Unit._kContMoney[type] = prev + amount;
            Add(notice, UNIT_TRAN_EVENT_TYPE.MONEY, new Changed_Money_ { _eMoneyType = type, _iMoney_Prev = prev, _iMoney_New = prev + amount });
            var gold = type == MONEY_TYPE.GOLD;
            if (gold || type == MONEY_TYPE.DIA_CASH || type == MONEY_TYPE.DIA_EVENT)
                AddHistory(character, notice, amount > 0 ? gold ? HISTORY_TYPE.GOLD_GET : HISTORY_TYPE.DIA_GET : gold ? HISTORY_TYPE.GOLD_SPEND : HISTORY_TYPE.DIA_SPEND, Math.Abs(amount));
        }

        private static void AddHistory(Character character, Notice notice, HISTORY_TYPE type, long amount)
        {
            var history = character.Async._kContHistory;
            history[type] = (history.TryGetValue(type, out var value) ? value : 0) + amount;
            Add(notice, UNIT_TRAN_EVENT_TYPE.HISTORY, new Changed_History_ { _eHistoryType = type, _iValue_New = history[type] });
        }

        private Dictionary<string, string> Item(int itemNo) =>
            ItemTables.Select(t => Table("Item/" + t).TryGetValue(itemNo, out var row) ? row : null).FirstOrDefault(r => r != null);

        private static int ItemCount(Character character, INV_TYPE invType, int itemNo) =>
            character.Unit._kInvenStorage._kContInvenETC.TryGetValue(invType, out var inven) && inven._kContItemETC.TryGetValue(itemNo, out var count) ? count : 0;

        // Gives (or, with a negative count, takes) an item: an equip item takes a free slot per piece,
        // any other item is counted in its inventory. An item no table holds is refused.
        private bool AddItem(Character character, Notice notice, int itemNo, int count)
        {
            var row = Item(itemNo);
            if (row == null)
                return false;
            var invType = Cell<INV_TYPE>(row, "INVTYPE");
            var storage = character.Unit._kInvenStorage;
            if (storage._kContInvenEquip.TryGetValue(invType, out var equips))
            {
                for (var i = 0; i < count; i++)
                {
                    var slot = FreeSlot(equips);
                    var item = new DB_ItemData_Equip_ { _kItemIDX = Quid.NewQuid().Value, _kItemNo = itemNo, _byItemLv = 1, _strMaker = "", _kContSafeOption = new Dictionary<byte, List<ItemOption_>>() };
                    equips._kContItemEquip[slot] = item;
                    Add(notice, UNIT_TRAN_EVENT_TYPE.ITEM_EQUIP, new Changed_ItemInfo_Equip_ { _kItemPos = new ItemPos_ { f_inv_type = invType, f_inv_pos = slot }, _kItemInst_New = item, _bIsNewItem = true });
                }
                return true;
            }

            if (!storage._kContInvenETC.TryGetValue(invType, out var etcs))
                return false;
            var prev = ItemCount(character, invType, itemNo);
            if (prev + count <= 0)
                etcs._kContItemETC.Remove(itemNo);
            else
                etcs._kContItemETC[itemNo] = prev + count;
            Add(notice, UNIT_TRAN_EVENT_TYPE.ITEM_ETC, new Changed_ItemInfo_ETC_ { _eInvType = invType, _kItemNo = itemNo, _kItemCount_Prev = prev, _kItemCount_New = Math.Max(0, prev + count), _bIsNewItem = prev == 0 });
            return true;
        }

        private static short FreeSlot(InvenEquip inven)
        {
            short slot = 0;
            while (inven._kContItemEquip.ContainsKey(slot))
                slot++;
            return slot;
        }

        // Exp raises the level to the highest whose TOTAL_EXP it reaches, with that level's abilities and the
        // quests it opens.
        private void AddExp(Character character, Notice notice, long exp)
        {
            character.Unit._iExp += exp;
            Add(notice, UNIT_TRAN_EVENT_TYPE.EXP, new Changed_Exp_ { _iExp_New = character.Unit._iExp });
            var level = (short) Table("Character/PC_Level_Exp").Values.Where(r => Number(r, "TOTAL_EXP") <= character.Unit._iExp).Select(r => Number(r, "INDEX")).DefaultIfEmpty(character.Unit._nLevel).Max();
            var previous = character.Unit._nLevel;
            if (level <= previous)
                return;
            character.Unit._nLevel = character.Data._nLevel = level;
            Add(notice, UNIT_TRAN_EVENT_TYPE.LEVEL, new Changed_Level_ { _nLevel_New = level });
            foreach (var abil in character.Unit._kContAbil = Stats(level))
                Add(notice, UNIT_TRAN_EVENT_TYPE.ABIL, new Changed_Abil_ { _eAbilType = abil.Key, _iValue_New = abil.Value, _eResult = UNIT_TRAN_RESULT.SUCCESS });
            AddHistory(character, notice, HISTORY_TYPE.MAX_LEVEL, level - character.Async._kContHistory.GetValueOrDefault(HISTORY_TYPE.MAX_LEVEL));
            foreach (var quest in OpenedQuests(previous, level))
            {
                character.Unit._kContQuestProgress[quest._iQuestId] = quest;
                Add(notice, UNIT_TRAN_EVENT_TYPE.QUEST, new Changed_Quest_ { _kModifyInfo_New = quest });
            }
        }

        private static int EnterCount(Character character, int index) => character.Async._kEnterCount._kContEnterCount_Today.TryGetValue(index, out var count) ? count : 0;

        // Whether the enter-count row allows one more entry today; a content with no row has no limit. A dungeon
        // counts its entries under its own id, against the row of its ENTERCOUNTID.
        private bool CanEnter(Character character, int index, int enterCountId = 0) =>
            !Table("Scenario/EnterCount").TryGetValue(enterCountId == 0 ? index : enterCountId, out var row) || EnterCount(character, index) < Number(row, "ENTERCOUNT");

        private static void AddEnterCount(Character character, Notice notice, int index)
        {
            var count = EnterCount(character, index) + 1;
            character.Async._kEnterCount._kContEnterCount_Today[index] = count;
            Add(notice, UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_VALUE, new Changed_EnterCount_Value_ { _iEnterCountIDX = index, _kNew = count });
        }

        // The rewards a row names, in REWARD_TYPE[_n], REWARD_ID[_n] and REWARD_COUNT[_n]: currencies,
        // exp, items, an owned ride and a chair (held, not sat on); another kind is printed, not given.
        private void GiveRewards(Character character, Notice notice, Dictionary<string, string> row, int times = 1)
        {
            foreach (var n in new[] { "" }.Concat(Enumerable.Range(1, 9).Select(i => "_" + i)))
            {
                var type = Cell<REWARD_TYPE>(row, "REWARD_TYPE" + n);
                var count = Number(row, "REWARD_COUNT" + n) * times;
                if (type >= REWARD_TYPE.GOLD && type <= REWARD_TYPE.STAMINA_POINT)
                    AddMoney(character, notice, (MONEY_TYPE) type, count);
                else if (type == REWARD_TYPE.EXP)
                    AddExp(character, notice, count);
                else if (type == REWARD_TYPE.ITEM)
                    AddItem(character, notice, Number(row, "REWARD_ID" + n), count);
                else if (type == REWARD_TYPE.RIDE)
                    Add(notice, UNIT_TRAN_EVENT_TYPE.RIDE, new Ride_Impl_ { _iExteriorNo = Number(row, "REWARD_ID" + n) });
                else if (type == REWARD_TYPE.CHAIR)
                    Add(notice, UNIT_TRAN_EVENT_TYPE.EXTERIOR, new Changed_Exterior_ { _eExteriorType = EXTERIOR_TYPE.CHAIR,
                        _kExteriorState_New = character.Unit._kContExteriorState[EXTERIOR_TYPE.CHAIR] = new ExteriorState_ { _iExteriorNo = Number(row, "REWARD_ID" + n) } });
                else if (type != REWARD_TYPE.NONE)
                    Console.WriteLine($"reward {type} {Number(row, "REWARD_ID" + n)} is not given here");
            }
        }

        // An item from a package's bag: one element of the bag for the class (or for any class),
        // drawn by RATE.
        private int DrawFromBag(int classNo, int bagId, out int count)
        {
            var elements = Table("Item/ItemBagElement").Values
                .Where(r => Number(r, "BAGID") == bagId && (Number(r, "CLASSNO") == 0 || Number(r, "CLASSNO") == classNo)).ToList();
            var roll = Dice.Next(Math.Max(1, elements.Sum(r => Number(r, "RATE"))));
            foreach (var element in elements)
            {
                count = Math.Max(1, Number(element, "COUNT"));
                if ((roll -= Number(element, "RATE")) < 0)
                    return Number(element, "ITEMID");
            }

            count = 0;
            return 0;
        }
    }
}
