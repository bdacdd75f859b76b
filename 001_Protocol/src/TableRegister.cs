/*
 * Builds a catalog that pairs each table type with its row data type and with the TSV files, given
 * relative to the Tables root, that feed it. Initialize clears and refills the catalog, so
 * Registers and every lookup see nothing until it has run. An asset path is resolved in steps:
 * ExtractTablePath strips the root and the ".txt" extension, GetTableTypeFromTablePath finds the
 * registration listing that relative path, and GetTableRegisterInfo returns that registration. A
 * separate list holds outer container types. Static helpers turn a table name into asset and
 * bundle paths by swapping '+' for '_'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Table;

public class TableRegister
{
    /// <summary>
    /// This is the bundle-side root used by GetTableAssetRelativePath and GetTableAssetBundlePath,
    /// as opposed to the project-folder roots below.
    /// </summary>
    public const string TableAssetBundleRoot = "TablesAsset";

    /// <summary>
    /// ExtractTablePath accepts only asset paths that begin with this prefix and cuts it off to
    /// form the relative table path.
    /// </summary>
    public static readonly string TableTsvRootPath   = "Assets/_AssetBundles/Tables";
    public static readonly string TableAssetRootPath = "Assets/_AssetBundles/TablesAsset";
    
    /// <summary>
    /// This is the extension of the TSV source files. ExtractTablePath returns an empty string for
    /// any other extension.
    /// </summary>
    public static readonly string TsvFileExtension  = ".txt";
    public static readonly string AssetFileExtension = ".asset";

    /// <summary>
    /// Prefixes and extensions are compared ignoring case and culture, so
    /// "assets/_assetbundles/tables/Map/MAP_ID.TXT" is still accepted.
    /// </summary>
    private static readonly StringComparison    StringComparison = StringComparison.InvariantCultureIgnoreCase;
    /// <summary>
    /// Path lookups ignore case too, so "map/map_id" finds the registration listing "Map/MAP_ID".
    /// </summary>
    private static readonly StringComparer      StringComparer = StringComparer.InvariantCultureIgnoreCase;
   
    /// <summary>
    /// Describes one registration. A single table type may list several source files; for example,
    /// DefSkillTable.Skill lists three.
    /// </summary>
    public class RegisterInfo
    {
        public Type tableType { get; private set; }
        public Type dataType { get; private set; }
       
        // 바인딩하지 않는 데이터들도 경로정보만 관리.
        public string[] paths { get; private set; }

        /// <summary>
        /// Register sets this to true and RegisterWithoutBind sets it to false.
        /// </summary>
        public bool IsDataBind { get; private set; }
        
        public RegisterInfo(Type tableType, Type dataType, string[] paths, bool isDataBind = true)
        {
            this.tableType = tableType;
            this.dataType = dataType;
            IsDataBind = isDataBind;
            this.paths = paths;
        }       
    }
    
    /// <summary>
    /// The list keeps registration order and accepts duplicates. Every lookup uses FirstOrDefault,
    /// so the earliest matching entry wins.
    /// </summary>
    readonly List<RegisterInfo> _registerInfoContainer = new List<RegisterInfo>();
    /// <summary>
    /// Holds the types added by ReigsterForBindSingle, which are exposed through
    /// ReigsterForBindSingles.
    /// </summary>
    readonly List<Type>         _registerTypeContainer = new List<Type>();    

    public TableRegister()
    {
    }
    
    private void Clear()
    {
        _registerInfoContainer.Clear();
        _registerTypeContainer.Clear();
    }    

    /// <summary>
    /// Clears both lists first, so calling this again rebuilds the catalog instead of appending to
    /// it. The order of the calls below is the order of Registers.
    /// </summary>
    public virtual void Initialize()
    {
        Clear();
       
        Register<DefMapTable.Map                 , DefMapTable.Map.Data>                ("Map/MAP_ID");
        
        Register<DefModelTable.PCModel           , DefModelTable.PCModel.Data>          ("Model/Model_PC");
        Register<DefModelTable.NPCModel          , DefModelTable.NPCModel.Data>         ("Model/Model_NPC");
        Register<DefModelTable.MonsterModel      , DefModelTable.MonsterModel.Data>     ("Model/Model_Monster");
        Register<DefModelTable.ObjectModel       , DefModelTable.ObjectModel.Data>      ("Model/Model_Object");
        Register<DefModelTable.PetModel          , DefModelTable.PetModel.Data>         ("Model/Model_Pet");
        Register<DefModelTable.RideModel         , DefModelTable.RideModel.Data>        ("Model/Model_Ride");
        
        Register<DefClassTable.Pc                , DefClassTable.Pc.Data>               ("Character/Class_PC");
        Register<DefClassTable.Monster           , DefClassTable.Monster.Data>          ("Monster/Class_Monster");
        Register<DefClassTable.Npc               , DefClassTable.Npc.Data>              ("NPC/Class_NPC");
        Register<DefClassTable.Object            , DefClassTable.Object.Data>           ("Object/Class_Object");
        Register<DefClassTable.Pet               , DefClassTable.Pet.Data>              ("Monster/Class_Pet");
        Register<DefClassTable.Ride              , DefClassTable.Ride.Data>             ("Monster/Class_Ride");
        
        // Three files feed one table type, and a lookup of any of the three paths resolves to
        // DefSkillTable.Skill.
        Register<DefSkillTable.Skill             , DefSkillTable.Skill.Data>            ("Skill/Skill", "Skill/RuneDisk", "Skill/MonsterSkill");
        Register<DefSkillTable.SkillAbil         , DefSkillTable.SkillAbil.Data>        ("Skill/SkillAbil", "Skill/RuneDiskUpgrade", "Skill/MonsterSkillAbil");
        Register<DefSkillTable.SkillAbil_SoulWeaponLv, DefSkillTable.SkillAbil_SoulWeaponLv.Data>("Skill/SkillAbil_SoulWeaponLv");
        Register<DefSkillTable.LevelUpCost       , DefSkillTable.LevelUpCost.Data>      ("Skill/Skill_LevelUp_Cost");    
        Register<DefSkillReactionTable           , DefSkillReactionTable.Data>          ("Skill/SkillReaction");
        Register<DefAttachSkillEffect            , DefAttachSkillEffect.Data>           ("Skill/AttachSkillEffect", "Skill/MonsterAttachSkillEffect");
        
        Register<DefEffect                       , DefEffect.Data>                      ("Effect/Effect");

        Register<DefStatsTable.Pc                , DefStatsTable.Pc.Data>               ("Character/PC_Stats_Common");
        Register<DefStatsTable.Monster           , DefStatsTable.Monster.Data>          ("Monster/Monster_Stats_Common");
        
        Register<DefLevelUp                      , DefLevelUp.Data>                     ("Character/PC_Level_Exp");
        
        Register<DefElixirLimit                  , DefElixirLimit.Data>                 ("Abil/ElixirLimit");

        Register<DefMapTriggerTable              , DefMapTriggerTable.Data>             ("Map/MAP_Trigger");

        // Seven quest files of different kinds all map to DefQuestTable.
        Register<DefQuestTable                   , DefQuestTable.Data>                  ("Quest/Quest", "Quest/Quest_Sub", "Quest/Quest_Daily", "Quest/Quest_Faction", "Quest/Quest_Ext", "Quest/Quest_Guild", "Quest/Quest_Treasure");
        Register<DefQuestChapterTable            , DefQuestChapterTable.Data>           ("Quest/Quest_Chapter");
        
        Register<DefRewardDaily                  , DefRewardDaily.Data>                 ("Reward/Reward_Daily");
        Register<DefRewardActivity               , DefRewardActivity.Data>              ("Reward/Reward_Activity");
        Register<DefRewardActivityMileage        , DefRewardActivityMileage.Data>       ("Reward/Reward_Activity_Mileage");
        
        Register<DefNpcTalk                      , DefNpcTalk.Data>                     ("Quest/NpcTalk");
        Register<DefQuestSupportTalk             , DefQuestSupportTalk.Data>            ("Quest/QuestSupportTalk");
        
        Register<DefQuestCinematicTable          , DefQuestCinematicTable.Data>         ("Quest/QuestCinematic");

        Register<DefQuestPackSub                 , DefQuestPackSub.Data>                ("Quest/QuestPack_Sub");
        Register<DefQuestPackDaily               , DefQuestPackDaily.Data>              ("Quest/QuestPack_Daily");
        Register<DefQuestPackShop                , DefQuestPackShop.Data>               ("Quest/QuestPack_Shop");
        Register<DefQuestPackFaction             , DefQuestPackFaction.Data>            ("Quest/QuestPack_Faction");

        Register<DefItem.Card                    , DefItem.Card.Data>                   ("Item/Item_Card");
        Register<DefItem.Consume                 , DefItem.Consume.Data>                ("Item/Item_Consume");
        Register<DefItem.Costume                 , DefItem.Costume.Data>                ("Exterior/Cloth");        
        // Five upgrade files for different exterior kinds share one table type.
        Register<DefItemCostumeUpgrade           , DefItemCostumeUpgrade.Data>          ("Exterior/Chair_Upgrade", "Exterior/Cloth_Upgrade", "Exterior/Deco_Upgrade", "Exterior/Soulweapon_Upgrade", "Exterior/Transform_Upgrade");
        Register<DefItemCurrencyExplain          , DefItemCurrencyExplain.Data>         ("Item/Item_Currency_Explain");
        Register<DefItem.Deco                    , DefItem.Deco.Data>                   ("Exterior/Deco");
        Register<DefItem.Equipment               , DefItem.Equipment.Data>              ("Item/Item_Equip", "Item/Item_Accessory");
        Register<DefItem.Jewel                   , DefItem.Jewel.Data>                  ("Item/Item_Jewel");
        Register<DefItem.Material                , DefItem.Material.Data>               ("Item/Item_Material");
        Register<DefItem.Pet                     , DefItem.Pet.Data>                    ("Exterior/Pet");
        Register<DefItem.Piece                   , DefItem.Piece.Data>                  ("Item/Item_Piece");
        Register<DefItem.Ride                    , DefItem.Ride.Data>                   ("Exterior/Ride");
        Register<DefRideUpgrade                  , DefRideUpgrade.Data>                 ("Exterior/Ride_Upgrade");
        Register<DefItem.Chair                   , DefItem.Chair.Data>                  ("Exterior/Chair");
        Register<DefItem.OptionAbil              , DefItem.OptionAbil.Data>             ("Item/Item_OptionAbil");
        Register<DefItem.OptionType              , DefItem.OptionType.Data>             ("Item/Item_OptionType");
        Register<DefItem.EquipUpgradeFactor      , DefItem.EquipUpgradeFactor.Data>     ("Item/Item_Equip_Upgrade_Factor");
        Register<DefItem.ItemBagElement          , DefItem.ItemBagElement.Data>         ("Item/ItemBagElement");        
        Register<DefItem.SoulWeapon              , DefItem.SoulWeapon.Data>             ("Exterior/SoulWeapon");
        Register<DefItem.Transform               , DefItem.Transform.Data>              ("Exterior/Transform");
        Register<DefItem.CombineInfo             , DefItem.CombineInfo.Data>            ("Item/CombineItem");
        
        Register<DefStone.Faction                , DefStone.Faction.Data>               ("Stone/Faction");
        Register<DefStone.Faction_Abil           , DefStone.Faction_Abil.Data>          ("Stone/Faction_Abil");
        Register<DefStone.StarSign               , DefStone.StarSign.Data>              ("Stone/StarSign");
        Register<DefStone.Orbiter                , DefStone.Orbiter.Data>               ("Stone/Orbiter");
        Register<DefStone.PvpEffect              , DefStone.PvpEffect.Data>             ("Stone/PvpEffect");
        Register<DefStone.Riding                 , DefStone.Riding.Data>                ("Stone/Riding");
        Register<DefRecipe                       , DefRecipe.Data>                      ("Item/Recipe_Item");
        Register<DefDisassembleReward            , DefDisassembleReward.Data>           ("Item/Disassemble_Reward");
        
        Register<DefPortrait                     , DefPortrait.Data>                    ("Portrait/Portrait");
        Register<DefCardCategory                 , DefCardCategory.Data>                ("Portrait/Card_Category");
        
        Register<DefRuneTable.Rune               , DefRuneTable.Rune.Data>              ("Rune/Rune");
        Register<DefRuneTable.RuneLevelUp        , DefRuneTable.RuneLevelUp.Data>       ("Rune/Rune_LevelUp");
        
        Register<DefStoneOrbiterModel            , DefStoneOrbiterModel.Data>           ("Exterior/OrbiterModel");        
                
        Register<DefUnlockContents               , DefUnlockContents.Data>              ("Contents/UnlockContents");
        Register<DefContents                     , DefContents.Data>                    ("Contents/Contents");
        Register<DefRankingView                  , DefRankingView.Data>                 ("Contents/RankingView");

        Register<DefDungeon.GroupInfo            , DefDungeon.GroupInfo.Data>           ("Scenario/Dungeon_GroupInfo");        
        Register<DefDungeon.Scenario             , DefDungeon.Scenario.Data>            ("Scenario/Dungeon_Scenario");
        Register<DefDungeon.Daily                , DefDungeon.Daily.Data>               ("Scenario/Dungeon_Daily");        
        Register<DefDungeon.Party                , DefDungeon.Party.Data>               ("Scenario/Dungeon_Party");
        Register<DefDungeon.Tower                , DefDungeon.Tower.Data>               ("Tower/TowerReward");
        Register<DefEnterCount                   , DefEnterCount.Data>                  ("Scenario/EnterCount");
        
        Register<DefQuestDialogCameraSet         , DefQuestDialogCameraSet.Data>        ("Quest/QuestDialogCameraSet");
        Register<DefBattlePowerFactor              , DefBattlePowerFactor.Data>               ("Abil/BattlePowerFactor");

        Register<DefCardCollect                  , DefCardCollect.Data>                 ("Achievement/CardCollect");
        Register<DefAchievementCategory          , DefAchievementCategory.Data>         ("Achievement/AchievementCategory");
        Register<DefAchievement                  , DefAchievement.Data>                 ("Achievement/Achievement");
        Register<DefNameTag                      , DefNameTag.Data>                     ("Achievement/NameTitle");
        Register<DefAchieveTutorial              , DefAchieveTutorial.Data>             ("Achievement/TutorialCategory");

        Register<DefQuizDaily                    , DefQuizDaily.Data>                   ("Event/Quiz");

        // Attendance, welfare and newcomer files all resolve to DefAttendance.
        Register<DefAttendance                   , DefAttendance.Data>                  ("Event/Attendance", "Event/Welfare", "Event/NewComer");

        Register<DefChargeEvent                  , DefChargeEvent.Data>                 ("Event/Charge_Event");
        Register<DefDiceEvent                    , DefDiceEvent.Data>                   ("Event/Dice_Event");

        Register<DefSetItemEffect                , DefSetItemEffect.Data>               ("Item/SetItem_Effect");
        
        Register<DefAbilType                     , DefAbilType.Data>                    ("Abil/Abil_Type");
        
        Register<DefPcRevive                     , DefPcRevive.Data>                    ("Character/PC_Revive");
        
        Register<DefCardTower                    , DefCardTower.Data>                   ("Tower/CardTower");
        Register<DefExchangeStamina              , DefExchangeStamina.Data>             ("Tower/Exchange_Stamina");

        Register<DefSanctumObject, DefSanctumObject.Data>           ("Sanctum/Sanctum_Object");
        Register<DefSanctumObjectGroup, DefSanctumObjectGroup.Data> ("Sanctum/Sanctum_ObjectGroup");
        Register<DefSanctumUpgrade, DefSanctumUpgrade.Data>         ("Sanctum/Sanctum_Upgrade");

        Register<DefGesture                      , DefGesture.Data>                    ("Gesture/Gesture");

        Register<DefTreasureQuestSet              , DefTreasureQuestSet.Data>            ("Quest/TreasureQuestSet");

        // Shop tables are registered here, so they come after the entries above and before the
        // spawn points in Registers.
        RegisterShop();
        
        // These paths come from GetFilePathsFromFolder. The base version returns a one-element
        // array holding an empty string, so these entries list no real file unless a subclass
        // overrides it. All four spawn point tables share DefSpawnPointBase.Data but differ in
        // table type.
        Register<DefMonsterSpawnPoint        , DefSpawnPointBase.Data>              (GetFilePathsFromFolder("Map/regen/", "Monster"));
        // This is the same folder and type postfix as the monster spawn points, plus a "_grp"
        // postfix that the override can use to tell group files apart.
        Register<DefMonsterGroupSpawnPoint        , DefSpawnPointBase.Data>              (GetFilePathsFromFolder("Map/regen/", "Monster", "_grp"));       
        Register<DefNpcSpawnPoint            , DefSpawnPointBase.Data>              (GetFilePathsFromFolder("Map/regen/", "Npc"));       
        Register<DefObjectSpawnPoint        , DefSpawnPointBase.Data>              (GetFilePathsFromFolder("Map/regen/", "Object"));       
        
        // Records outer container types, such as DefMapTable, whose nested tables were registered
        // above. They go into the separate type list, not into the registrations.
        ReigsterForBindSingle<DefMapTable>();    
        ReigsterForBindSingle<DefClassTable>();    
        ReigsterForBindSingle<DefSkillTable>();    
        ReigsterForBindSingle<DefItem>();    
        ReigsterForBindSingle<DefStone>();    
        ReigsterForBindSingle<DefRuneTable>();    
        ReigsterForBindSingle<DefModelTable>();    
        ReigsterForBindSingle<DefDungeon>();    
        ReigsterForBindSingle<DefSpawnPoint>();    
        ReigsterForBindSingle<DefShop>();
        ReigsterForBindSingle<DefReward>();        
    }

    private void RegisterShop() 
    {                   
        Register<DefShop.Fairy                   , DefShop.Fairy.Data>                  ("Shop/Shop_Fairy");
        Register<DefShop.Honor                   , DefShop.Honor.Data>                  ("Shop/Shop_Honor");
        Register<DefShop.Normal                  , DefShop.Normal.Data>                 ("Shop/Shop_Normal");
        Register<DefShop.Point                   , DefShop.Point.Data>                  ("Shop/Shop_Point");
        Register<DefShop.Gacha                   , DefShop.Gacha.Data>                  ("Shop/Shop_Gacha");
        Register<DefShop.Exchange                , DefShop.Exchange.Data>               ("Shop/Shop_Exchange");
        Register<DefShop.Sanctum                 , DefShop.Sanctum.Data>                ("Shop/Shop_Sanctum");
        Register<DefShop.Quest                   , DefShop.Quest.Data>                  ("Shop/Shop_Quest");
    }
    
    
    /// <summary>
    /// Stores the table type, the data type and the paths exactly as given, with IsDataBind true.
    /// It does not check for empty path lists or for repeated types.
    /// </summary>
    protected void Register<TTable, TData>(params string[] paths)
        where TTable : ITable
        where TData: IData
    {
        _registerInfoContainer.Add(new RegisterInfo(typeof(TTable), typeof(TData), paths));
    }

    /// <summary>
    /// Unlike Register, this drops a call that has no paths and marks the entry as not bound. The
    /// entry keeps only path information.
    /// </summary>
    private void RegisterWithoutBind<TTable, TData>(params string[] paths)
        where TTable : ITable
        where TData : IData
    {
        if (paths.Length == 0)
            return;

        _registerInfoContainer.Add(new RegisterInfo(typeof(TTable), typeof(TData), paths, false));
    }
    
    /// <summary>
    /// The base version returns a single empty string. Subclasses can override it to list the
    /// actual files under the folder.
    /// </summary>
    public virtual string[] GetFilePathsFromFolder(string path, string typePostfix, string regenPostfix = "")
    {
        return new[]{string.Empty};
    }

    /// <summary>
    /// Appends T to the bind-single list. Passing the ITable interface type itself is ignored.
    /// </summary>
    private void ReigsterForBindSingle<T>() where T : class
    {
        if (typeof(T) == typeof(ITable))
        {
            return;
        }
        
        int findIndex = _registerTypeContainer.FindIndex(f => f == typeof(T));
        if (findIndex > 0)
        {
            return;
        }

        _registerTypeContainer.Add(typeof(T));
    }

    /// <summary>
    /// ToArray returns a new array on each read, so callers cannot change the internal list through
    /// it.
    /// </summary>
    public RegisterInfo[] Registers
    {
        get { return _registerInfoContainer.ToArray(); }
    }

    public Type[] ReigsterForBindSingles
    {
        get { return _registerTypeContainer.ToArray(); }
    }

    /// <summary>
    /// Example: "Assets/_AssetBundles/Tables/Map/MAP_ID.txt" becomes "Map/MAP_ID", then
    /// DefMapTable.Map, then its RegisterInfo. The result is null when the path lies outside the
    /// root, has the wrong extension, or is listed by no registration. In the last case the table
    /// type is null and no entry has a null type.
    /// </summary>
    public RegisterInfo GetTableRegisterInfo(string binaryTablePath)
    {
        var tablePath = ExtractTablePath(binaryTablePath);
        if (string.IsNullOrEmpty(tablePath))
            return null;
        var tableType = GetTableTypeFromTablePath(tablePath);
        var info      = _registerInfoContainer.FirstOrDefault(r => r.tableType == tableType);
        return info;
    }

    /// <summary>
    /// Matches by exact Type equality and returns null when the type was never registered.
    /// </summary>
    public RegisterInfo GetTableRegisterInfo(Type tableType)
    {
        var info      = _registerInfoContainer.FirstOrDefault(r => r.tableType == tableType);
        return info;
    }

    /// <summary>
    /// Example: "Assets/_AssetBundles/Tables/Skill/RuneDisk.txt" passes both checks, and cutting
    /// the root and leading separators gives "Skill/RuneDisk.txt". ".txt" is found at index 14,
    /// which leaves "Skill/RuneDisk". Inner separators are kept as they are, so only paths with '/'
    /// separators match the registered entries.
    /// </summary>
    static string ExtractTablePath(string assetPath)
    {
        if (!assetPath.StartsWith(TableTsvRootPath, StringComparison))
            return string.Empty;
        
        var extension = System.IO.Path.GetExtension(assetPath);
        if (!extension.Equals(TsvFileExtension, StringComparison))
            return string.Empty;

        // TrimStart removes both '/' and '\\', so the relative path never starts with a separator.
        var result = assetPath.Substring(TableTsvRootPath.Length).TrimStart('\\', '/');
        var index  = result.LastIndexOf(extension, StringComparison);
        if (index >= 0)
        {
            result = result.Substring(0, index);
        }
        return result;
    }

    /// <summary>
    /// Checks each registration's paths without regard to case. The first registration that
    /// contains tablePath decides the type, and null means no match.
    /// </summary>
    public Type GetTableTypeFromTablePath(string tablePath)
    {
        var info = _registerInfoContainer.FirstOrDefault(r => r.paths.Contains(tablePath, StringComparer));
        return info != null ? info.tableType : null;
    }

    /// <summary>
    /// This matches names made by the asset path helpers, which swap '+' for '_'. The type's
    /// FullName, where nested types are joined with '+', gets the same swap before comparing, so
    /// "DefItem_Card" matches "DefItem+Card".
    /// </summary>
    public Type GetTableTypeFromName(string tableName)
    {
        var info = _registerInfoContainer.FirstOrDefault(r => r.tableType.FullName.Replace("+", "_").Equals(tableName, StringComparison));
        return info != null ? info.tableType : null;        
    }

    /// <summary>
    /// Example: "DefItem+Card" becomes "Assets/_AssetBundles/TablesAsset/DefItem_Card.asset".
    /// </summary>
    public static string GetTableAssetPath(string tableName)
    {
        return string.Format("{0}/{1}{2}", TableAssetRootPath, tableName.Replace("+", "_"), AssetFileExtension);
    }

    /// <summary>
    /// Example: "DefItem+Card" becomes "TablesAsset/DefItem_Card.asset".
    /// </summary>
    public static string GetTableAssetRelativePath(string tableName)
    {
        return string.Format("{0}/{1}{2}", TableAssetBundleRoot, tableName.Replace("+", "_"), AssetFileExtension);
    }

    /// <summary>
    /// Example: "DefItem+Card" becomes "TablesAsset/DefItem_Card", with no extension.
    /// </summary>
    public static string GetTableAssetBundlePath(string tableName)
    {
        return string.Format("{0}/{1}", TableAssetBundleRoot, tableName.Replace("+", "_"));
    }

    /// <summary>
    /// Starts from the bundle path and passes "/" and the '+'-swapped table name to AppendThis.
    /// </summary>
    public static string GetTableAssetBundlePathForLoad(string tableName)
    {
        return GetTableAssetBundlePath(tableName).AppendThis("/", tableName.Replace("+", "_"));
    }
}
