// The stand-in game server's answers to the map's requests: each is computed from the request, the tables and the character's state, and answered by the NFY_UNIT_TRAN notice that carries what changed (empty when refused).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private static readonly string[] ShopTables = { "Shop_Normal", "Shop_Gacha", "Shop_Exchange", "Shop_Fairy", "Shop_Honor", "Shop_Point", "Shop_Quest" };

        private static readonly Dictionary<EXTERIOR_TYPE, string> ExteriorTables = new Dictionary<EXTERIOR_TYPE, string>
        {
            { EXTERIOR_TYPE.COSTUME, "Cloth" }, { EXTERIOR_TYPE.DECO_HEAD, "Deco" }, { EXTERIOR_TYPE.DECO_BACKPACK, "Deco" }, { EXTERIOR_TYPE.DECO_WEAPON, "Deco" },
            { EXTERIOR_TYPE.ORBITER_MODEL, "OrbiterModel" }, { EXTERIOR_TYPE.RIDE, "Ride" }, { EXTERIOR_TYPE.PET, "Pet" }, { EXTERIOR_TYPE.TRANSFORM, "Transform" },
            { EXTERIOR_TYPE.CHAIR, "Chair" }, { EXTERIOR_TYPE.SOUL_WEAPON, "SoulWeapon" },
        };

        private static bool Flag(Dictionary<string, string> row, string column) =>
            row.TryGetValue(column, out var cell) && (cell == "1" || bool.TryParse(cell, out var flag) && flag);

        // A map request of the selected character; null for a request this server does not answer.
        private object Process(Character character, STREAM_TYPE type, Network.Stream request)
        {
            switch (type)
            {
                case STREAM_TYPE.REQ_SET_BATTLE_TARGET:
                case STREAM_TYPE.REQ_READY_PLAY:
                    return Taken;
                case STREAM_TYPE.REQ_CHAT:
                    return Chat(character, request);
                case STREAM_TYPE.REQ_SHOP_PROCESS:
                    return request.Pop<SHOP_PROCESS_TYPE>() == SHOP_PROCESS_TYPE.BUY
                        ? Buy(character, request.Pop<Dictionary<int, int>>())
                        : Refuse(type, "only BUY is kept");
                case STREAM_TYPE.REQ_QUIZ_PROCESS:
                    return request.Pop<QUIZ_PROCESS_TYPE>() == QUIZ_PROCESS_TYPE.START ? StartQuiz(character) : Answer(character, request.Pop<QuizAnswer_Req_>());
                case STREAM_TYPE.REQ_QUEST_PROCESS:
                    return request.Pop<QUEST_PROCESS_TYPE>() == QUEST_PROCESS_TYPE.AUTO_PLAY_ID
                        ? AutoPlay(character, request.Pop<int>())
                        : Refuse(type, "only AUTO_PLAY_ID is kept");
                case STREAM_TYPE.REQ_DUNGEON_PROCESS:
                    return request.Pop<DUNGEON_PROCESS_TYPE>() == DUNGEON_PROCESS_TYPE.DUNGEON_SWEEP
                        ? Sweep(character, request.Pop<List<int>>())
                        : Refuse(type, "only DUNGEON_SWEEP is kept");
                case STREAM_TYPE.REQ_ITEM_PROCESS:
                    var itemProcess = request.Pop<ITEM_PROCESS_TYPE>();
                    return itemProcess == ITEM_PROCESS_TYPE.EQUIP ? Equip(character, request.Pop<ItemPos_>())
                        : itemProcess == ITEM_PROCESS_TYPE.MAKE ? Make(character, request.Pop<ItemMake_Req_>())
                        : Refuse(type, $"{itemProcess} is not kept");
                case STREAM_TYPE.REQ_REWARD_PROCESS:
                    var rewardType = request.Pop<REWARD_PROCESS_TYPE>();
                    return rewardType == REWARD_PROCESS_TYPE.RP_ATTENDANCE
                        ? Attend(character, request.Pop<int>())
                        : Refuse(type, $"{rewardType} is not kept");
                case STREAM_TYPE.REQ_SKILL_PROCESS:
                    return request.Pop<SKILL_PROCESS_TYPE>() == SKILL_PROCESS_TYPE.LEARN
                        ? Learn(character, request.Pop<int>())
                        : Refuse(type, "only LEARN is kept");
                case STREAM_TYPE.REQ_EXTERIOR_PROCESS:
                    return request.Pop<EXTERIOR_PROCESS_TYPE>() == EXTERIOR_PROCESS_TYPE.STATE_CHANGE
                        ? ChangeExterior(character, request.Pop<EXTERIOR_TYPE>(), request.Pop<ExteriorState_>())
                        : Refuse(type, "only STATE_CHANGE is kept");
                case STREAM_TYPE.REQ_ACHIEVEMENT_PROCESS:
                    return request.Pop<ACHIEVEMENT_PROCESS_TYPE>() == ACHIEVEMENT_PROCESS_TYPE.ACHIEVEMENT_ACTIVATE
                        ? Achieve(character, request.Pop<int>())
                        : Refuse(type, "only ACHIEVEMENT_ACTIVATE is kept");
            }

            return null;
        }

        // Each shop row bought count times: its price in money (or in a paying item) is taken, unless a
        // free buy is left, and its goods given (a package's goods drawn from its bag), or its exchange money.
        private Notice Buy(Character character, Dictionary<int, int> goods)
        {
            var rows = goods.Select(g => (Row: ShopTables.Select(t => Table("Shop/" + t).GetValueOrDefault(g.Key)).FirstOrDefault(r => r != null && Flag(r, "ISACTIVATE")), Count: g.Value)).ToList();
            if (rows.Any(r => r.Row == null || r.Count <= 0))
                return Refuse(STREAM_TYPE.REQ_SHOP_PROCESS, "unknown goods");
            // A row with an enter-count row of its index is free while that count allows, each free buy counted.
            var free = rows.Select(r => Number(r.Row, "INDEX")).Where(i => Table("Scenario/EnterCount").ContainsKey(i) && CanEnter(character, i)).ToList();
            int Price(Dictionary<string, string> row, string actual, string original) =>
                free.Contains(Number(row, "INDEX")) ? 0 : Number(row, actual) != 0 ? Number(row, actual) : Number(row, original);
            var moneyCost = rows.Where(r => Number(r.Row, "PAYITEMNO") == 0).GroupBy(r => Cell<MONEY_TYPE>(r.Row, "PAYMONEYTYPE"))
                .ToDictionary(g => g.Key, g => g.Sum(r => (long) Price(r.Row, "ACTUALPRICE", "ORIGINALPRICE") * r.Count));
            var itemCost = rows.Where(r => Number(r.Row, "PAYITEMNO") != 0).GroupBy(r => Number(r.Row, "PAYITEMNO"))
                .ToDictionary(g => g.Key, g => g.Sum(r => Price(r.Row, "ACTUALITEMCOUNT", "ORIGINALITEMCOUNT") * r.Count));
            if (moneyCost.Any(c => c.Value > 0 && Money(character, c.Key) < c.Value))
                return Refuse(STREAM_TYPE.REQ_SHOP_PROCESS, "not enough money");
            if (itemCost.Any(c => Item(c.Key) == null || ItemCount(character, Cell<INV_TYPE>(Item(c.Key), "INVTYPE"), c.Key) < c.Value))
                return Refuse(STREAM_TYPE.REQ_SHOP_PROCESS, "not enough items to pay");

            var notice = new Notice { TranType = UNIT_TRAN_TYPE.SHOP_BUY };
            foreach (var cost in moneyCost.Where(c => c.Value > 0))
                AddMoney(character, notice, cost.Key, -cost.Value);
            foreach (var cost in itemCost.Where(c => c.Value > 0))
                AddItem(character, notice, cost.Key, -cost.Value);
            foreach (var index in free)
                AddEnterCount(character, notice, index);
            foreach (var (row, count) in rows)
            {
                if (Number(row, "EXCHANGEMONEYVALUE") != 0)
                    AddMoney(character, notice, Cell<MONEY_TYPE>(row, "EXCHANGEMONEYTYPE"), (long) Number(row, "EXCHANGEMONEYVALUE") * count);
                var itemNo = Number(row, "GOODSITEMNO");
                var package = Item(itemNo) is { } item ? Number(item, "PACKAGE_ITEM_ID") : 0;
                for (var i = 0; i < (package != 0 ? count * Math.Max(1, Number(row, "GOODSITEMCOUNT")) : 1) && itemNo != 0; i++)
                {
                    var drawnCount = Number(row, "GOODSITEMCOUNT") * count;
                    var drawn = package != 0 ? DrawFromBag(character.Data._iClassNo, package, out drawnCount) : itemNo;
                    AddItem(character, notice, drawn, drawnCount);
                }
            }

            return notice;
        }

        // The day's quiz: one entry of its enter count, then the quiz table's questions in order.
        private Notice StartQuiz(Character character)
        {
            var quizzes = Table("Event/Quiz").Keys.OrderBy(k => k).ToList();
            if (quizzes.Count == 0 || !CanEnter(character, DefEnterCount.ENTER_COUNT_KEY_QUIZ))
                return QuizRefused(character, quizzes.Count == 0 ? "no quiz" : "no entry left today");
            var notice = new Notice();
            AddEnterCount(character, notice, DefEnterCount.ENTER_COUNT_KEY_QUIZ);
            var end = DateTime.UtcNow.Date.AddDays(1);
            character.Unit._kQuizInfo = new QuizInfo_
            {
                _kValidTime = new DBTIMESTAMP_EX_ { year = (short) end.Year, month = (ushort) end.Month, day = (ushort) end.Day },
                _byQuizCount_Total = (byte) Math.Min(quizzes.Count, byte.MaxValue),
                _byQuizCount_Curr = 1,
                _kCurrQuizElem = Quiz(quizzes[0]),
            };
            Add(notice, UNIT_TRAN_EVENT_TYPE.QUIZ, new Changed_Quiz_ { _kQuizInfo = character.Unit._kQuizInfo });
            return notice;
        }

        // A question with the answers of all the quizzes as its candidates.
        private Quiz_Elem_Impl_ Quiz(int quizNo) => new Quiz_Elem_Impl_
        {
            iQuizNo = quizNo,
            _kContAnswerCandidate = Table("Event/Quiz").Values.Select(r => Number(r, "QUIZ_ANSWER_ID")).Distinct().OrderBy(a => a).ToList(),
        };

        // The answer to the current question is right when its candidate is the quiz row's answer;
        // a right one counts and gives the row's rewards. Then the next question, or none after the last.
        private Notice Answer(Character character, QuizAnswer_Req_ answer)
        {
            var info = character.Unit._kQuizInfo;
            if (info._kCurrQuizElem.iQuizNo == 0 || answer._byQuizSeq != info._byQuizCount_Curr || !Table("Event/Quiz").TryGetValue(info._kCurrQuizElem.iQuizNo, out var quiz))
                return QuizRefused(character, "no such question in progress");
            var notice = new Notice();
            var candidates = info._kCurrQuizElem._kContAnswerCandidate;
            if (answer._byAnswerIndex < candidates.Count && candidates[answer._byAnswerIndex] == Number(quiz, "QUIZ_ANSWER_ID"))
            {
                info._byQuizCount_CorrectAnswer++;
                GiveRewards(character, notice, quiz);
            }

            var quizzes = Table("Event/Quiz").Keys.OrderBy(k => k).ToList();
            var last = info._byQuizCount_Curr >= info._byQuizCount_Total;
            info._kCurrQuizElem = last ? new Quiz_Elem_Impl_ { _kContAnswerCandidate = new List<int>() } : Quiz(quizzes[info._byQuizCount_Curr]);
            if (!last)
                info._byQuizCount_Curr++;
            character.Unit._kQuizInfo = info;
            Add(notice, UNIT_TRAN_EVENT_TYPE.QUIZ, new Changed_Quiz_ { _kQuizInfo = info });
            return notice;
        }

        // The quiz screen waits for the quiz info, so a refusal sends it back unchanged.
        private static Notice QuizRefused(Character character, string why)
        {
            var notice = Refuse(STREAM_TYPE.REQ_QUIZ_PROCESS, why);
            Add(notice, UNIT_TRAN_EVENT_TYPE.QUIZ, new Changed_Quiz_ { _kQuizInfo = character.Unit._kQuizInfo });
            return notice;
        }

        // A quest in progress is played automatically; 0 stops it.
        private Notice AutoPlay(Character character, int questId)
        {
            var quests = character.Unit._kContQuestProgress;
            if (questId != 0 && !quests.ContainsKey(questId))
                return Refuse(STREAM_TYPE.REQ_QUEST_PROCESS, $"quest {questId} is not in progress");
            var notice = new Notice();
            foreach (var quest in quests.Values)
                Add(notice, UNIT_TRAN_EVENT_TYPE.QUEST, new Changed_Quest_ { _kModifyInfo_Prev = quest, _kModifyInfo_New = quest, _bAutoPlaying = quest._iQuestId == questId });
            return notice;
        }

        // Each map cleared perfectly, with an entry left, is swept: its sweep cost in diamonds (event
        // diamonds first) for all, one entry and its rewards each.
        private Notice Sweep(Character character, List<int> maps)
        {
            var rows = maps.Select(m => Table("Scenario/Dungeon_Scenario").GetValueOrDefault(m)).ToList();
            if (maps.Count == 0 || rows.Any(r => r == null))
                return Refuse(STREAM_TYPE.REQ_DUNGEON_PROCESS, "unknown dungeon");
            if (maps.Any(m => !character.Unit._kClearRecord._kContClearRecord.TryGetValue(m, out var grade) || grade < CLEAR_RESULT_GRADE.PERPECT))
                return Refuse(STREAM_TYPE.REQ_DUNGEON_PROCESS, "not cleared perfectly");
            if (rows.Any(r => !CanEnter(character, Number(r, "INDEX"), Number(r, "ENTERCOUNTID"))))
                return Refuse(STREAM_TYPE.REQ_DUNGEON_PROCESS, "no entry left today");
            var cost = rows.Sum(r => (long) Number(r, "SWEEPCOST"));
            var fromEvent = Math.Min(cost, Money(character, MONEY_TYPE.DIA_EVENT));
            if (Money(character, MONEY_TYPE.DIA_CASH) < cost - fromEvent)
                return Refuse(STREAM_TYPE.REQ_DUNGEON_PROCESS, "not enough diamonds");

            var notice = new Notice();
            if (fromEvent > 0)
                AddMoney(character, notice, MONEY_TYPE.DIA_EVENT, -fromEvent);
            if (cost > fromEvent)
                AddMoney(character, notice, MONEY_TYPE.DIA_CASH, fromEvent - cost);
            foreach (var row in rows)
            {
                AddEnterCount(character, notice, Number(row, "INDEX"));
                GiveRewards(character, notice, row);
            }

            AddHistory(character, notice, HISTORY_TYPE.FINISH_INDUN_SCENARIO, rows.Count);
            return notice;
        }

        // A worn item goes back to the first free slot of its own inventory; any other equip item is
        // worn at its WEAR_POS, the item worn there taking its place.
        private Notice Equip(Character character, ItemPos_ pos)
        {
            var storage = character.Unit._kInvenStorage._kContInvenEquip;
            if (!storage.TryGetValue(pos.f_inv_type, out var from) || !from._kContItemEquip.TryGetValue(pos.f_inv_pos, out var item) || Item(item._kItemNo) is not { } row)
                return Refuse(STREAM_TYPE.REQ_ITEM_PROCESS, "no item there");
            var wear = pos.f_inv_type == INV_TYPE.IT_WEAR;
            var to = new ItemPos_ { f_inv_type = wear ? Cell<INV_TYPE>(row, "INVTYPE") : INV_TYPE.IT_WEAR };
            if (!storage.TryGetValue(to.f_inv_type, out var target) || to.f_inv_type == INV_TYPE.IT_WEAR && Cell<WEAR_POS>(row, "WEAR_POS") == WEAR_POS.NONE)
                return Refuse(STREAM_TYPE.REQ_ITEM_PROCESS, "the item is not worn");
            to.f_inv_pos = wear ? FreeSlot(target) : (short) Cell<WEAR_POS>(row, "WEAR_POS");
            var hasSwapped = target._kContItemEquip.TryGetValue(to.f_inv_pos, out var swapped);
            target._kContItemEquip[to.f_inv_pos] = item;
            if (hasSwapped)
                from._kContItemEquip[pos.f_inv_pos] = swapped;
            else
                from._kContItemEquip.Remove(pos.f_inv_pos);

            var notice = new Notice();
            Add(notice, UNIT_TRAN_EVENT_TYPE.ITEM_EQUIP, new Changed_ItemInfo_Equip_ { _kItemPos = pos, _kItemInst_New = hasSwapped ? swapped : new DB_ItemData_Equip_() });
            Add(notice, UNIT_TRAN_EVENT_TYPE.ITEM_EQUIP, new Changed_ItemInfo_Equip_ { _kItemPos = to, _kItemInst_New = item });
            return notice;
        }

        // A recipe made count times takes its materials and gives what it crafts.
        private Notice Make(Character character, ItemMake_Req_ make)
        {
            if (!Table("Item/Recipe_Item").TryGetValue(make._iRecipeNo, out var recipe) || !Flag(recipe, "ISACTIVATE") || make._nCount <= 0)
                return Refuse(STREAM_TYPE.REQ_ITEM_PROCESS, $"unknown recipe {make._iRecipeNo}");
            if (character.Data._nLevel < Number(recipe, "REQ_MAKE_LV"))
                return Refuse(STREAM_TYPE.REQ_ITEM_PROCESS, "level too low");
            var materials = new[] { 1, 2 }.Select(i => (No: Number(recipe, "REQ_ITEM_ID_" + i), Count: Number(recipe, "REQ_ITEM_COUNT_" + i) * make._nCount)).Where(m => m.No != 0).ToList();
            if (materials.Any(m => Item(m.No) == null || ItemCount(character, Cell<INV_TYPE>(Item(m.No), "INVTYPE"), m.No) < m.Count))
                return Refuse(STREAM_TYPE.REQ_ITEM_PROCESS, "not enough materials");
            var notice = new Notice();
            foreach (var (no, count) in materials)
                AddItem(character, notice, no, -count);
            AddItem(character, notice, Number(recipe, "CRAFT_ITEM_ID"), Number(recipe, "CRAFT_ITEM_COUNT") * make._nCount);
            return notice;
        }

        // An attendance or newcomer entry is claimed once, when its condition is met: its rewards are
        // given and its claim counted under its index.
        private Notice Attend(Character character, int index)
        {
            var rows = new[] { "Event/Attendance", "Event/Welfare", "Event/NewComer" }.SelectMany(t => Table(t).Values).ToList();
            var row = rows.FirstOrDefault(r => Number(r, "INDEX") == index);
            if (row == null)
                return Refuse(STREAM_TYPE.REQ_REWARD_PROCESS, $"unknown entry {index}");
            if (EnterCount(character, index) > 0)
                return Refuse(STREAM_TYPE.REQ_REWARD_PROCESS, "already claimed");
            // The newcomer event's completion counts the event's claimed missions; the others a history counter.
            var done = Cell<DefAttendance.REWARD_CATEGORY>(row, "REWARD_CATEGORY") == DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT_COMPLETE
                ? rows.Count(r => Cell<DefAttendance.REWARD_CATEGORY>(r, "REWARD_CATEGORY") == DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT && EnterCount(character, Number(r, "INDEX")) > 0)
                : character.Async._kContHistory.GetValueOrDefault((HISTORY_TYPE) Number(row, "CONDITION_ID"));
            if (done < Number(row, "CONDITION_VALUE"))
                return Refuse(STREAM_TYPE.REQ_REWARD_PROCESS, "condition not met");
            var notice = new Notice();
            GiveRewards(character, notice, row);
            AddEnterCount(character, notice, index);
            return notice;
        }

        // An exterior of a kind's table is put on (or off) as asked.
        private Notice ChangeExterior(Character character, EXTERIOR_TYPE type, ExteriorState_ state)
        {
            if (state._iExteriorNo != 0 && (!ExteriorTables.TryGetValue(type, out var table) || !Table("Exterior/" + table).ContainsKey(state._iExteriorNo)))
                return Refuse(STREAM_TYPE.REQ_EXTERIOR_PROCESS, $"unknown {type} {state._iExteriorNo}");
            state._bIsActivate = state._iExteriorNo != 0;
            character.Unit._kContExteriorState[type] = state;
            var notice = new Notice();
            Add(notice, UNIT_TRAN_EVENT_TYPE.EXTERIOR, new Changed_Exterior_ { _eExteriorType = type, _kExteriorState_New = state });
            return notice;
        }

        // A finished tutorial's achievement (its Achievement/TutorialCategory row), recorded once in the character's state.
        private Notice Achieve(Character character, int achievementNo)
        {
            if (!Table("Achievement/TutorialCategory").ContainsKey(achievementNo) || !character.Unit._kContAchievement.TryAdd(achievementNo, 1))
                return Refuse(STREAM_TYPE.REQ_ACHIEVEMENT_PROCESS, $"unknown or recorded achievement {achievementNo}");
            var notice = new Notice();
            Add(notice, UNIT_TRAN_EVENT_TYPE.ACHIEVEMENT, new Changed_Achievement_ { _iAchievementNo = achievementNo, _iValue_New = 1 });
            return notice;
        }
    }
}
