// The stand-in game server's keeping of each character's state: the unit data it sends at map entry, started from the tables' rows for the character's class and level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private partial class Character
        {
            public UnitData_PC_ Unit;
            public UnitData_PC_ASync_ Async;
        }

        private readonly Dictionary<string, Dictionary<int, Dictionary<string, string>>> _tables = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();

        // The rows of a table under the tables folder by their INDEX, read once.
        private Dictionary<int, Dictionary<string, string>> Table(string name)
        {
            if (!_tables.TryGetValue(name, out var table))
                _tables.Add(name, table = Rows(Path.Combine(_tablesFolder, name + ".txt")).ToDictionary(r => int.Parse(r["INDEX"])));
            return table;
        }

        private static T Cell<T>(Dictionary<string, string> row, string column) where T : struct, Enum =>
            row.TryGetValue(column, out var cell) && Enum.TryParse(cell, true, out T value) ? value : default;

        private static int Number(Dictionary<string, string> row, string column) =>
            row.TryGetValue(column, out var cell) && double.TryParse(cell, out var value) ? (int) value : 0;

        // A new character: the abilities of its level's stats row (HP full), the default skills at level 1,
        // the sanctum buildings at the levels that cost no gold, every inventory, currency and record
        // empty, and the quests its level opens in progress.
        private Character Start(Character character)
        {
            var data = character.Data;
            var abil = Stats(data._nLevel);
            var quests = OpenedQuests(0, data._nLevel).ToDictionary(q => q._iQuestId);
            byte Building(SANCTUM_BUILDING_TYPE type) => (byte) Table("Sanctum/Sanctum_Upgrade").Values
                .Where(r => Cell<SANCTUM_BUILDING_TYPE>(r, "SANCTUM_BUILDING_TYPE") == type && Number(r, "REQ_GOLD") == 0 && Number(r, "REQ_CHARACTER_LV") <= data._nLevel)
                .Select(r => Number(r, "BUILDING_LV")).DefaultIfEmpty(0).Max();
            character.Unit = new UnitData_PC_
            {
                _kUnitIDX = data._kUnitIDX, _strUnitName = data._strUnitName, _iClassNo = data._iClassNo, _nLevel = data._nLevel,
                _kContAbil = abil,
                _kContMoney = Enumerable.Range((int) MONEY_TYPE.ARR_MIN, MONEY_TYPE.MAX - MONEY_TYPE.ARR_MIN).ToDictionary(m => (MONEY_TYPE) m, _ => 0L),
                _kInvenStorage = new InvenStorage_
                {
                    _kContExtensionInvenCount = new Dictionary<INV_TYPE, short>(),
                    _kContInvenEquip = Enumerable.Range((int) INV_TYPE.EQUIP_START, INV_TYPE.EQUIP_END - INV_TYPE.EQUIP_START)
                        .ToDictionary(t => (INV_TYPE) t, _ => new InvenEquip { _kContItemEquip = new Dictionary<short, DB_ItemData_Equip_>() }),
                    _kContInvenETC = Enumerable.Range((int) INV_TYPE.ETC_START, INV_TYPE.ETC_END - INV_TYPE.ETC_START)
                        .ToDictionary(t => (INV_TYPE) t, _ => new InvenETC { _kContItemETC = new Dictionary<int, int>() }),
                },
                // Each stone at the first level of its table (the orbiter's is the making level recipes ask for).
                _kContStone = new[] { (STONE_TYPE.STONE_ORBITER, "Orbiter"), (STONE_TYPE.STONE_STARSIGN, "StarSign"), (STONE_TYPE.STONE_PVP, "PvpEffect"), (STONE_TYPE.STONE_RIDING, "Riding") }
                    .ToDictionary(s => s.Item1, s => new StoneData_Common_ { _nStoneLv = (short) Table("Stone/" + s.Item2).Values.Where(r => Number(r, "TOTALEXP") == 0).Select(r => Number(r, "INDEX")).DefaultIfEmpty(0).Min() }),
                _kContRune = new Dictionary<RUNE_TYPE, RuneData_Common_>(),
                _kContLearnedSkill = Table("Skill/Skill").Values.Where(r => Cell<SKILL_TYPE>(r, "SKILL_TYPE") == SKILL_TYPE.DEFAULT).ToDictionary(r => Number(r, "INDEX"), _ => (byte) 1),
                _kContDefaultSkillSlot = new List<byte>(),
                _kArrRuneDiskSlot = new List<int>(),
                _kSanctum = new Sanctum_
                {
                    _byLabLv = Building(SANCTUM_BUILDING_TYPE.LAB), _byCabalaLv = Building(SANCTUM_BUILDING_TYPE.CABALA), _byAirshipLv = Building(SANCTUM_BUILDING_TYPE.AIRSHIP),
                    _byExchangeShopLv = Building(SANCTUM_BUILDING_TYPE.EXCHANGE_SHOP), _byFarmLv = Building(SANCTUM_BUILDING_TYPE.FARM),
                },
                _kClearRecord = new ClearRecord_ { _kContClearRecord = new Dictionary<int, CLEAR_RESULT_GRADE>() },
                _kContExteriorState = new Dictionary<EXTERIOR_TYPE, ExteriorState_>(),
                _kContQuestProgress = quests,
                _kContAchievement = new Dictionary<int, long>(),
            };
            character.Async = new UnitData_PC_ASync_
            {
                _kContHistory = new Dictionary<HISTORY_TYPE, long> { { HISTORY_TYPE.PLAY_DAY, 1 }, { HISTORY_TYPE.MAX_LEVEL, data._nLevel } },
                _kEnterCount = new EnterCount_ { _kContEnterCount_Today = new Dictionary<int, int>(), _kContEnterCount_Yesterday = new Dictionary<int, int>() },
                _kCardShopCandidate = new List<int>(),
            };
            return character;
        }

        // The abilities of a level's stats row, the columns named after ABIL_TYPE, with HP full.
        private Dictionary<ABIL_TYPE, int> Stats(short level)
        {
            var abil = Table("Character/PC_Stats_Common").TryGetValue(level, out var stats)
                ? stats.Where(e => Enum.TryParse(e.Key, true, out ABIL_TYPE _) && int.TryParse(e.Value, out _)).ToDictionary(e => Enum.Parse<ABIL_TYPE>(e.Key, true), e => int.Parse(e.Value))
                : new Dictionary<ABIL_TYPE, int>();
            abil[ABIL_TYPE.HP] = abil.TryGetValue(ABIL_TYPE.MAX_HP, out var maxHp) ? maxHp : 0;
            return abil;
        }

        // The quests that open between two levels (above the first, up to the second), each at no progress:
        // the main quests that no other quest leads to, and the quests of each sub pack that asks for such a
        // level and no quest (no quest is ever completed here).
        private IEnumerable<QuestProgress_> OpenedQuests(int fromLevel, int toLevel)
        {
            bool Opens(Dictionary<string, string> row) => Number(row, "REQ_LEVEL") > fromLevel && Number(row, "REQ_LEVEL") <= toLevel;
            var subs = Table("Quest/QuestPack_Sub").Values.Where(p => Opens(p) && Number(p, "REQ_QUEST") == 0)
                .SelectMany(p => Enumerable.Range(1, 10).Select(i => Number(p, "QUEST_ID_" + i))).ToHashSet();
            return Table("Quest/Quest").Values.Where(r => Cell<QUEST_CATEGORY>(r, "QUEST_CATEGORY") == QUEST_CATEGORY.MAIN && Number(r, "PRE_QUEST") == 0 && Opens(r))
                .Concat(Table("Quest/Quest_Sub").Values.Where(r => subs.Contains(Number(r, "INDEX"))))
                .OrderBy(r => Number(r, "INDEX"))
                .Select(r => new QuestProgress_ { _iQuestId = Number(r, "INDEX"), _kProgressValue = Progress(r, 0) });
        }

        // A quest's progress as the client's quest info reads it from the quest's row.
        private static QeustInstance_ Progress(Dictionary<string, string> quest, int value) => new QeustInstance_
        {
            _iQuestId = Number(quest, "INDEX"),
            _iProgressValue = value,
            _iReqLevel = (short) Number(quest, "REQ_LEVEL"),
            _eQuestType = Cell<QUEST_TYPE>(quest, "QUEST_TYPE"),
            _iQuestConditionValue = Number(quest, "CONDITION_VALUE"),
            _iNextQuestId = Number(quest, "NEXT_QUEST"),
        };
    }
}
