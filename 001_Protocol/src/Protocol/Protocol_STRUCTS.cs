using System.Collections.Generic;

namespace Protocol
{
    public enum CARD_ASSEMBLE_CATEGORY : byte
    {
        NONE = 0,

        SUB_CATEGORY_1,
        SUB_CATEGORY_2,
        SUB_CATEGORY_3,
        SUB_CATEGORY_4,
        SUB_CATEGORY_5,
        SUB_CATEGORY_6,
        SUB_CATEGORY_7,
        SUB_CATEGORY_8,
        SUB_CATEGORY_9
    }

    public enum CARD_CATEGORY : byte
    {
        NONE = 0,

        BIOGRAPHY,
        HISTORY,
        MYTH,
        LEGEND
    }

    public enum CARD_SHOP_PROCESS_TYPE : byte
    {
        NONE = 0,

        REFRESH,
        BUY
    }

    public enum CHARGE_EVENT_TYPE : byte
    {
        NONE = 0,

        DAILY_CHARGE,
        DAILY_CONSUME,
        MONTHLY_CHARGE,
        MONTHLY_CONSUME
    }

    [System.Flags]
    public enum CHAT_TYPE : short
	{
		NONE		    = 0,

        // 채널 전체
        WORLD			= 1,    // channel server

        // 맵 전체
        MAP			    = 2,    // channel server

        // 길드
        GUILD		    = 4,    // channel server

        // 파티(인던/기타)
        PARTY		    = 8,    // channel server

        // 개인(귓)
        WHISPER		    = 16,   // 찾아가져는 서버

        // 시스템
        SYSTEM		    = 32,   // 전체로 보낸다 ( channel server / rvr server )

        // 이벤트 (자랑) 채팅, 아이템 하나만
        CELEBRATION_ITEM_DETAIL = 64,   // 무기하나만

        // 이벤트 (자랑) 채팅 , 깡패턴이면 여러개도 가능
        CELEBRATION_ITEM_SIMPLE = 128,  // 무기/방어구/코스츔 코스츔은 외형 관련된 전체가 적용된다. 

        // 이벤트 (자랑) 보이는 외형 대상으로 그림 ( 깡패턴 / ETC 패턴 )
        CELEBRATION_EXTERIOR = 256,  // 코스츔, 솔무기, 펫, 탈것, 조각상을 외형이 보이는 UNIT에게 적용 한다. 
        
        // 이벤트 (자랑) 혼백무기 
        CELEBRATION_SOUL_WEAPON = 512,  // 혼백무기 도감

        /// <summary>
        /// Each type takes its own bit so several types can be combined in one value. The next free
        /// bit after GM is 2048.
        /// </summary>
        GM		        = 1024,

        /// <summary>
        /// MAX is short.MaxValue (0x7FFF), which has every non-sign bit set. As a flag it therefore
        /// overlaps every chat type above, so tests against it match any of them.
        /// </summary>
        MAX		        = 32767
	}

    /// <summary>
    /// Values rise with grade, POOR 1 to PERPECT 3, so a larger value is a better clear and grades
    /// can be compared numerically.
    /// </summary>
    public enum CLEAR_RESULT_GRADE : byte
    {
        NONE = 0,

        POOR,       // B
        GOOD,       // A
        PERPECT     // S
    }

    /// <summary>
    /// This struct and the others below that hold a Dictionary or List have those fields set to
    /// null in their default value, so they must be created before use. Copying the struct copies
    /// the reference, and both copies then share one collection.
    /// </summary>
    public struct CharacterList_Ack_
    {
        public Dictionary<long, CharacterSimpleData_> datas;
        public long _kLastPlayUnitIDX;
    }

    public enum ClassType
    {
        NONE = 0,

        /// <summary>
        /// CLASS_1 is 670000001 and the rest count on from it, so CLASS_4 is 670000004 and MAX is
        /// 670000005. Class checks are a range from CLASS_1 up to MAX.
        /// </summary>
        CLASS_1 = 670000001,
        CLASS_2,
        CLASS_3,
        CLASS_4,

        MAX,
    }

    public struct ClearRecord_
    {
        // Dict<= DBINDEX_, CLEAR_RESULT_GRADE >
        public Dictionary<int, CLEAR_RESULT_GRADE> _kContClearRecord; // on DB : Dict< CLEAR_RESULT_GRADE, Dict< MAP_DIFFICULTY , byte > >
    }

    public struct Contact_Req_
    {
        public long _kContactUnitIDX;
        public int _iAddonValue;
    }

    public struct CoolTime_
    {
        public Dictionary<int, long> _kCoolTime;
    }

    public enum CREATE_CHAR_RET : byte
    {
        NONE = 0,

        SUCCESS,

        // 일반 오류
        ERR,
        INVALID_NAME,
        MAX_CHARACTER,

        // 시스템 오류
        SYSTEM_ERROR_1, // 로드하려는 유저 데이터의 영구 값들이 설정되지 않았습니다.
        SYSTEM_ERROR_2, // 로드하려는 유저 데이터 중, 플레이 데이터가 없습니다.
        /// <summary>
        /// SYSTEM_ERROR_3 is 7 and NAME_TOO_LONG is pinned to 10, so 8 and 9 are unused and the
        /// name errors stay at 10 to 13. Adding more than two codes here would reach 10 and give
        /// duplicate values.
        /// </summary>
        SYSTEM_ERROR_3, // 시스템 캐릭터 생성 실패. 

        // 캐릭터 이름 체크 오류
        NAME_TOO_LONG = 10,
        NAME_TOO_SHORT,
        NAME_HAS_BADWORD,
        NAME_DUPLICATE
    }

    public struct CreateCharacter_Ack_
    {
        public CREATE_CHAR_RET _eResult;
        public long _kResultUnitIDX;
    }

    /// <summary>
    /// Every collection field here is null until assigned. Struct copies of this argument share the
    /// same dictionaries and lists.
    /// </summary>
    public struct CreateCharacter_Arg_
    {
        public short _nChannelNo;

        public Quid _kUnitIDX;
        public Quid _kMemberIDX;

        public string _strUnitName;

        public int _iClassNo;
        public int _iPortraitNo;
        public int _iStartMapNo;
        public UnitPosition_ _kUnitPos;

        public int _iColor1;
        public int _iColor2;
        public int _iColor3;

        // Persistant
        public Dictionary<int, QuestProgress_> _kContQuestProgress;

        // Progress Data
        public int _iLevel;
        public int _iHP;
        public long _iExp;

        // Dict<MONEY_TYPE, VALUE>
        public Dictionary<MONEY_TYPE, long> _kContMoney;

        public InvenStorage_ _kInvenStorage;
        public Dictionary< STONE_TYPE, StoneData_Common_ > _kContStone;
        public Dictionary< RUNE_TYPE, RuneData_Common_ > _kContRune;

        public Dictionary<ABIL_TYPE, int> _kContElixir;

        public Dictionary<int, byte> _kContLearnedSkill;

        public List<int> _kArrRuneDiskSlot;

        public EnterCount_ _kEnterCount;

        public ClearRecord_ _kClearRecord;

        public QuizInfo_ _kQuizInfo;

        public Dictionary<EXTERIOR_TYPE, ExteriorState_> _kContExteriorState;
        public ExteriorStorage_ _kExteriorStorage;
    }

    public struct CreateCharacter_Req_
    {
        public string _strUnitName;

        public int _iClassNo;
        public int _iPortraitNo;
    }

    /// <summary>
    /// Critical kinds follow their plain counterparts, so the values run 1 to 4 in the order
    /// physical, magical, physical critical, magical critical.
    /// </summary>
    public enum DAMAGE_TYPE : short
    {
        NONE = 0,

        // 피해 타입
        PHY_DAMAGE,
        MAG_DAMAGE,
        PHY_CRITICAL_DAMAGE,
        MAG_CRITICAL_DAMAGE,
    }

    public enum DAY_OF_WEEK : int
    {
        NONE = 0,   // INTERNAL

        /// <summary>
        /// MIN refers forward to SUN, and SUN is 0 like NONE, so NONE cannot be told apart from
        /// Sunday. SUN through SAT run 0 to 6, the same numbering as System.DayOfWeek. MAX is 7, an
        /// exclusive bound.
        /// </summary>
        MIN = SUN,  // INTERNAL

        SUN = 0,
        MON,
        TUE,
        WED,
        THU,
        FRI,
        SAT,

        MAX,        // INTERNAL

    }

    public struct DB_ItemData_Etc_
    {
        public int _kItemNo;
        public int _iItemCount;
    }


    public enum DIE_REACTOIN_TYPE : byte
    {
        NONE = 0,

        HANG_BODY,
        HANG_WEAPON
    }

    public enum DUNGEON_PROCESS_TYPE : byte
    {
        NONE = 0,

        // mt900 상급 - 소탕하기
        DUNGEON_SWEEP,

        /// <summary>
        /// MIN only aliases DUNGEON_SWEEP (1). The next member counts on from MIN, so
        /// TRY_ENTER_DUNGEON is 2, SKIP_STAGE_WAIT_TIME is 10 and MAX is 11. New process types go
        /// before MAX.
        /// </summary>
        MIN = DUNGEON_SWEEP,

        TRY_ENTER_DUNGEON,
        EXIT,

        // 무한 던전 리셋 기능
        RESET_TOWER,

        // 무한 던전 소탕 횟수 증가 : mt0106
        TOWER_SWEEP,

        // 무한 던전 보상아이템 받기 : mt0105
        GET_TOWER_SWEEP_REWARD,

        // 카드 던전 리셋 기능 : mt0106
        CARD_TOWER_RESET,

        // 카드 던전 소탕 횟수 증가 : mt0107
        CARD_TOWER_SWEEP,

        // 스태미나 교환 퀵슬롯
        EXCHANGE_STAMINA,

        // 스킵 스테이지 대기시간
        SKIP_STAGE_WAIT_TIME,


        /// <summary>
        /// MAX is 11. The byte base type leaves room, but anything placed after MAX falls outside
        /// MIN to MAX.
        /// </summary>
        MAX
    }

    public enum DUNGEON_TYPE : byte
    {
        NONE = 0,
        SCENARIO,
        DAILY,
        PARTY,
        TOWER,
        MAX
    }

    public struct Damage_Req_
    {
        public long _kTgtIDX;
        public double _dbDamage;
        public DAMAGE_TYPE _eDamageType;
        public REACTION_TYPE _eReactionType;
    }

    public struct DefaultAttack_Req_
    {
        public SKILL_TYPE _kSkillType;
        public int _iSkillNo;
        public UnitPosition_ _kUnitPos;
    }

    public struct DeleteCharacter_Ack_
    {
        public long _kUnitIdx;
        public bool _bIsSuccess;
    }

    public struct DeleteCharacter_Req_
    {
        public long _kUnitIdx;
    }

    public enum EFFECT_TYPE : short
    {
        NONE = 0,

        // 버프
        GOOD,

        // 디버프
        BAD

    }

    public enum ELEMENT_TYPE : byte
    {
        NONE = 0,

        FIRE,
        WATER,
        TREE,
        LIGHT,
        DARK,

        /// <summary>
        /// MAX is 6, one past DARK. Loops over elements run from FIRE (1) up to MAX.
        /// </summary>
        MAX
    }

    public enum ENTER_COUNT_CATEGORY : byte
    {
        NONE = 0,

        DAILY,  // TEMP(Enter Count Daily Reset Time, GMT+9)
        WEEKLY, // TEMP(Enter Count Weekly Reset Time, GMT+17)
        MONTHLY,
        NO_LIMIT
    }

    public enum EQUIP_CATEGORY : byte
    {
        NONE = 0,   // INTERNAL

        // 장비 착용 부위
        ARMOR,
        NECKLACE,
        RING,
        SHOULDER,
        SHOES,
        BELT,

        /// <summary>
        /// The equip slots run from ARMOR (1) to BELT (6), and MAX is 7.
        /// </summary>
        MAX         // INTERNAL
    }



    public enum EQUIP_SET_CATEGORY : byte
    {
        NONE = 0,

        // 세트아이템 착용시 자동 착용
        SET_ITEM_EQUIP_NEED_LV = 1,

        // 세트아이템 착용시 최하레벨로 맞춤
        SET_ITEM_LV
    }

    public enum EQUIP_TYPE : byte
    {
        NONE = 0,

        // 무기
        NON_BINDING,
    }

    public enum EXTERIOR_PROCESS_TYPE : byte
    {
        NONE = 0,

        /// <summary>
        /// STATE_CHANGE to TRANSFORM_SPEED_UP are pinned at 1 to 3, so their numbers do not depend
        /// on order.
        /// </summary>
        STATE_CHANGE = 1,
        EXTERIOR_UPGRADE = 2,
        TRANSFORM_SPEED_UP = 3,

        /// <summary>
        /// The toggles are pinned at 10 to 13, which leaves 4 to 9 free for further process types
        /// without moving them.
        /// </summary>
        TOGGLE_RIDE = 10,
        TOGGLE_TRANSFORM,
        TOGGLE_SIT,
        TOGGLE_PET
    }

    public enum EXTERIOR_TYPE : byte
    {
        NONE = 0,

        COSTUME = 1,

        DECO_HEAD = 2,
        DECO_BACKPACK = 3,
        DECO_WEAPON = 4,

        // 펫이랑 동일 사용
        ORBITER_MODEL = 5,

        RIDE = 6,
        PET = 7,
        TRANSFORM = 8,

        CHAIR = 9,

        /// <summary>
        /// MAX is 10, one past CHAIR. DECO_WEAPON_2, DECO and SOUL_WEAPON sit above it at 11 to 13,
        /// so loops bounded by MAX skip them.
        /// </summary>
        MAX,

        DECO_WEAPON_2 = 11,
        DECO = 12,
        SOUL_WEAPON = 13
    }

    public struct EffectState_
    {
        // 상태효과 관련 //
        public long _kStartTime;
        public long _kKeepTime;
        
        public long _kPrevTickTime;
        
        public long _kCasterIDX;
        public long _kEffectQuid;
    }

    public struct EnterCount_
    {
        public DBTIMESTAMP_EX_ _kLastUpdateTime;

        // Dict<Dungeon No, 오늘 입장 수>
        public Dictionary<int, int> _kContEnterCount_Today;
        public Dictionary<int, int> _kContEnterCount_Yesterday;
    }
    
    public struct EventAttend_
	{
		/// <summary>
		/// These counts are bytes, so each is limited to 255.
		/// </summary>
		public byte _byRecievedCount;	// 수령한 보상 수
		public byte _byGetableCount;	// 수령 가능한 보상 수
	}
	public struct EventCard_
	{
		public bool _bIsGetable;
		/// <summary>
		/// A byte total limits a card to 255 valid days.
		/// </summary>
		public byte _byTotalCount;		// 전체 유효 일수
		public byte _byReceivedCount;	// 현재 수령한 갯수
	}
	public struct EventPack_
	{
		/// <summary>
		/// A byte count wraps past 255 in unchecked arithmetic.
		/// </summary>
		public byte _byReceivedCount;	// 수령한 이벤트 (들어오면 count +1 )
		// 들어온 시점에서 제일 마지막 인덱스의 이벤트만 -1 해준다.
		// 리시브 카운트 0 -> 1 -> 2 
		// 
		// 수령할 수 있는 보상 포인트에 최대 남은 숫자
		public byte _byGetableCount;	// 얻을 수 있는 이벤트갯수 ( 레벨이나 포인트의 차이가 벌어졌을 경우 이벤트갯수가 늘어난다. )
		public byte _byNextPoint;		// point_shortly 다음 이벤트 포인트
	}

    public struct EventSet_
	{
		public EventAttend_ _kDailyAttend;
        public EventAttend_ _kAccumulatedAttend;
        public EventTime_ _kTimeReward;
		public EventCard_ _kWeekCard;
		public EventCard_ _kMonthlyCard;
		public EventPack_ _kRewardAttend;
        public EventPack_ _kRewardLevel;
        // 복귀유저 이벤트
        public EventAttend_ _kCombackAccumulatedAttend;
		public EventPack_ _kCombackRewardLevel;
	}
    
    public struct EventTime_
	{
		public byte _byPointMinute;
		public byte _byReceivedCount;	// 수령한 보상 수
	}

    public struct ExteriorStorage_
    {
        // Dict<EXTERIOR_NO, Costume_Impl_ >
        public Dictionary<int, Costume_Impl_> _kContCostume;

        // Dict<EXTERIOR_NO, Pet_Impl_>
        public Dictionary<int, Pet_Impl_> _kContPet;

        // Dict<EXTERIOR_NO, Ride_Impl_>
        public Dictionary<int, Ride_Impl_> _kContRide;

        public Dictionary<int, OrbiterModel_Impl_> _kContOrbiterModel;

    }

    public struct FinishIndun_Nfy_
    {
        public MapFinishInfo_ _kMapFinishInfo;

        public int _iWinTeamNo;
        public long _kPlayTime;
        
        // ReceverIndex, Reward
        public List<RewardInfo_> _kContReward;

        public byte _byClearLevel;
    }

    public enum GAMBLE_TYPE : byte
    {
        NONE = 0,

        PROBABILITY,
        EXPLICIT
    }

    public enum GUILD_PROCESS_TYPE : byte
    {
        NONE = 0,

        MIN = 1,

        MAX = 2
    }

    public struct GambleData
    {
       public Dictionary<string, GambleTypeData> datas;
    }

    public struct GambleTypeData
    {
        public List<GambleRate> items;
        public GambleInfo info;

        public List<GambleRate> state;
    }

    public struct Gesture_Req_
    {
        public int _iGestureNo;
    }

    public enum HISTORY_TYPE : short
	{
		NONE = 0,//기본

		KILL_MONSTER,   //몬스터 처치 횫수
        KILL_PC,        //PC처치 횟수
		GOLD_GET,       //골드획득횫수
		GOLD_SPEND,     //골드지출횫수
		DIA_GET,
		DIA_SPEND,
		SKILL_LV,        //가이차드레벨업횫수  확장타입 : targetNo
		ITEM_MAGIC_GRANT,        //  유니크부여
		CHARGE_DIA_CASH,        //충전소 다이아 충전
		FINISH_INDUN_SCENARIO,   //  시나리오 던전 플레이횟수
		FINISH_INDUN_DAILY,      // 일일 던전 플레이횟수
		FINISH_INDUN_PARTY,      // 파티 던전 플레이횟수
		FINISH_INDUN_TOWER,      // 무한 던전 플레이횟수
		FINISH_INDUN_EXP,        // 경험치 던전 플레이횟수
		FINISH_INDUN_GOLD,       // 골드 던전 플레이횟수
		FINISH_INDUN_ORBITER,    // 오르비터 던전 플레이횟수 
		PLAY_TIME_MIN,   //  플레이 시간
		PLAY_DAY,      //  플레이 일수
		ACHIEMENT_COMPLETE,      //  실적 달성 횟수 : 업적 - 확장타입 : targetNo
        EXT_INVEN_COUNT,        // 추가 인벤 구매 횟수 : 확장인벤 - 확장타입 : eITtargetNo
		COLLECTED_CARD_SET,     // 카드컬렉션 활성화갯수 : 모험 - 확장타입 : targetNo
		PLAY_PVP,       //	PvP 플레이 횟수
		PVP_VIRTUAL_RANK,       // 투기장 - 순위별 Dict<virtualRank, 플레이 횟수>
        FINISH_QUEST_MAIN,      // 퀘스트 메인
        FINISH_QUEST_CONTENTS,  // 퀘스트 컨텐츠
        FINISH_QUEST_SUB,       // 퀘스트 서브
        FINISH_QUEST_EXT_PACK,  // 퀘스트 번외
        FINISH_QUEST_MISSION_DAILY, // 일일 임무
        FINISH_QUEST_FACTION_MISSION, // 세력 임무
        FINISH_QUEST_TREASURE_BOX,     // 보물 상자
        FINISH_QUEST_PARTY,           // 인스턴스 퀘스트
        FINISH_QUEST_MISSION_GUILD,   // 생애 길드 임무
		UPGRADE_RUNE,           // 룬 강화
        ENCHANT_EQUIP_TRY,      // 장비 강화시도
		ENCHANT_EQUIP_SUCCESS,  // 장비 강화성공
        TEACH_POINT,  // 통솔력
        LOVER_POINT,  // 호감도
        LV_UP_HOME,         // 주거지 > 레벨 업
        LV_UP_HOME_STEWARD,         // 주거지 > 집사 > 레벨 업
        LV_UP_HOME_BALLOON,         // 주거지 > 발라니 > 레벨 업
        LV_UP_HOME_LIBRARY,         // 주거지 > 도서관 > 레벨 업
        VEHICLE_COUNT,          // 보유한 탈 것 합계
        VEHICLE_UPGRADE,        // 탈 것 강화
        PET_COUNT,              // 보유한 펫&오르비터 합계
        RUNEDISK_COUNT,              // 보유한 룬 디스크 합계
        COSTUME_COUNT,              // 보유한 코스츔 합계
        DECO_COUNT,              // 보유한 데코 합계
        FLOWER_GIVE_COUNT,      // 플라워 주었다
        FLOWER_RECIVED_COUNT,   // 플라워 받았다
        MAX_LEVEL,           // 현재 최대 캐릭터 레벨
        MAX_EQUIPED_ITEM_RANK,  // 현재 최고로 낮은 장착 아이템 Rank - 랭크업 -> 업적하고  연관되어있음
        MAX_BATTLE_POWER,          // 최대 전투력
        MAX_NORMAL_FRIEND_COUNT,   // 현재 최대 보유 일반 친구 수
        MAX_BEST_FRIEND_COUNT,     // 현재 최대 보유 단짝 친구 수
        COMPLETE_NEW_COMER_EVENT,			// 뉴비보상 : 2주차 출석보상을 셋다 받기함
		FINISH_TUTORIAL,			// 튜토리얼을 한번이라도 끝낸적있냐
        MAX_TOWER_FLOOR,			// 최대 무한으로 올라간 층수
        MAX_CARD_TOWER_CLEAR_GRADE,			// 카드던전 유저의 클리어 상황에 대한 최대 레벨
        DO_GESTURE, // 제스처를 사용
        ORBITER_LV,             // 오르비터 시스템 Lv.
        ASTROLOGY_LV,          // ASTROLOGY 시스템 Lv.
        PVP_LV,          // PVP 시스템 Lv.
        RIDING_LV,          // RIDING 시스템 Lv.
        FACTION_LV_1,          // FACTION(평정) 시스템 Lv. - 세력에 따라 나뉜다.
        FACTION_LV_2, 
        FACTION_LV_3,
        FACTION_LV_4,
        FACTION_LV_5,
        FACTION_LV_6,
        FACTION_LV_7,
        FACTION_LV_8,
        FACTION_LV_9,
        FACTION_LV_10,

		/// <summary>
		/// MAX is 74, one past FACTION_LV_10 (73). Members are numbered implicitly, so an insert
		/// anywhere above renumbers everything after it.
		/// </summary>
		MAX,

		/// <summary>
		/// REWARD_FIX_OFFSET and REWARD_MAX_LEVEL_NEW_COMER sit at 9000 and 9001, outside both the
		/// base range (0 to 74) and the REWARD_ range (10000 and up).
		/// </summary>
		REWARD_FIX_OFFSET           = 9000,
        REWARD_MAX_LEVEL_NEW_COMER  = 9001,   // 기준 캐릭터 레벨 : 보상획득

        REWARD_OFFSET               = 10000,

		/// <summary>
		/// Each REWARD_ member equals REWARD_OFFSET plus the value of the same-named member above.
		/// For example, PLAY_PVP is 22 and REWARD_PLAY_PVP is 10022. This holds only while both
		/// lists gain and lose members at the same position. An insert in one list alone shifts
		/// every later pair.
		/// </summary>
		REWARD_KILL_MONSTER         = 10001,
        REWARD_KILL_PC              = 10002,
		REWARD_GOLD_GET,
		REWARD_GOLD_SPEND,
		REWARD_DIA_GET,
		REWARD_DIA_SPEND,
		REWARD_SKILL_LV,
		REWARD_ITEM_MAGIC_GRANT,
		REWARD_CHARGE_DIA_CASH,
		REWARD_FINISH_INDUN_SCENARIO,
		REWARD_FINISH_INDUN_DAILY,
		REWARD_FINISH_INDUN_PARTY,
		REWARD_FINISH_INDUN_TOWER,
		REWARD_FINISH_INDUN_EXP,
		REWARD_FINISH_INDUN_GOLD,
		REWARD_FINISH_INDUN_ORBITER, 
		REWARD_PLAY_TIME_MIN,
		REWARD_PLAY_DAY,
		REWARD_ACHIEMENT_COMPLETE,
		REWARD_EXT_INVEN_COUNT,
		REWARD_COLLECTED_CARD_SET,
		REWARD_PLAY_PVP,
		REWARD_PVP_VIRTUAL_RANK,
		REWARD_FINISH_QUEST_MAIN,
		REWARD_FINISH_QUEST_CONTENTS,
        REWARD_FINISH_QUEST_SUB,
        REWARD_FINISH_QUEST_EXT_PACK,
        REWARD_FINISH_QUEST_MISSION_DAILY,
        REWARD_FINISH_QUEST_FACTION_MISSION,
        REWARD_FINISH_QUEST_TREASURE_BOX,
        REWARD_FINISH_QUEST_PARTY,
        REWARD_FINISH_QUEST_MISSION_GUILD,
		REWARD_UPGRADE_RUNE,
        REWARD_ENCHANT_EQUIP_TRY,      // 장비 강화시도
		REWARD_ENCHANT_EQUIP_SUCCESS,  // 장비 강화성공
        REWARD_TEACH_POINT,  // 통솔력
        REWARD_LOVER_POINT,  // 호감도
        REWARD_LV_UP_HOME,         // 주거지 > 레벨 업
        REWARD_LV_UP_HOME_STEWARD,         // 주거지 > 집사 > 레벨 업
        REWARD_LV_UP_HOME_BALLOON,         // 주거지 > 발라니 > 레벨 업
        REWARD_LV_UP_HOME_LIBRARY,         // 주거지 > 도서관 > 레벨 업
        REWARD_VEHICLE_COUNT,              // 보유한 탈 것 합계
        REWARD_VEHICLE_UPGRADE,            // 탈 것 강화
        REWARD_PET_COUNT,                  // 보유한 펫&오르비터 합계
        REWARD_RUNEDISK_COUNT,              // 보유한 룬 디스크 합계
        REWARD_COSTUME_COUNT,              // 보유한 코스츔 합계
        REWARD_DECO_COUNT,              // 보유한 데코 합계
        REWARD_FLOWER_GIVE_COUNT,      // 플라워 주었다
        REWARD_FLOWER_RECIVED_COUNT,   // 플라워 받았다
        REWARD_MAX_LEVEL,           // 현재 최대 캐릭터 레벨
        REWARD_MAX_EQUIPED_ITEM_RANK,   // 현재 최고로 낮은 장착 아이템 Rank - 랭크업 -> 업적하고  연관되어있음
        REWARD_MAX_BATTLE_POWER,         // 최대 전투력
        REWARD_MAX_NORMAL_FRIEND_COUNT, // 현재 최대 보유 일반 친구 수 -> 친구 관련 업적에 연관되어있음
        REWARD_MAX_BEST_FRIEND_COUNT,  // 현재 최대 보유 단짝 친구 수 -> 친구 관련 업적에 연관되어있음
        REWARD_COMPLETE_NEW_COMER_EVENT,			// 뉴비보상 : 2주차 출석보상을 셋다 받기함
        REWARD_FINISH_TUTORIAL, 
        REWARD_MAX_TOWER_FLOOR,			// 최대 무한으로 올라간 층수
        REWARD_MAX_CARD_TOWER_CLEAR_GRADE,			// 카드던전 유저의 클리어 상황에 대한 최대 레벨
        REWARD_DO_GESTURE,              // 제스처 사용하기
        
        REWARD_ORBITER_LV,              // 오르비터
        REWARD_ASTROLOGY_LV,           // ASTROLOGY 시스템 Lv.
        REWARD_PVP_LV,           // PVP 시스템 Lv.
        REWARD_RIDING_LV,           // RIDING 시스템 Lv.
        REWARD_FACTION_LV_1,          // FACTION(평정) 시스템 Lv. - 세력에 따라 나뉜다.
        REWARD_FACTION_LV_2, 
        REWARD_FACTION_LV_3,
        REWARD_FACTION_LV_4,
        REWARD_FACTION_LV_5,
        REWARD_FACTION_LV_6,
        REWARD_FACTION_LV_7,
        REWARD_FACTION_LV_8,
        REWARD_FACTION_LV_9,
        REWARD_FACTION_LV_10,


		/// <summary>
		/// LAST is 10074, one past REWARD_FACTION_LV_10. The short base type caps members at 32767.
		/// </summary>
		LAST,
	};

    public enum HitType : byte
    {
        NONE = 0,

        // 원
        CIRCLE,

        // 사각
        BOX,

        // 부채꼴
        FAN,

        MAX
    }

    public enum INHERIT_TYPE : byte
    {
        NONE = 0,

        /// <summary>
        /// MIN refers forward to INHERIT_ITEM_LV, which C# allows. INHERIT_ITEM_LV needs its
        /// explicit 1, or it would count on from MIN and the two would be defined by each other.
        /// </summary>
        MIN = INHERIT_ITEM_LV,

        // 레벨 계승
        INHERIT_ITEM_LV = 1,

        // 옵션 계승
        INHERIT_ITEM_OPTION,

        MAX
    }

    public enum INV_DEFAULT_COUNT : short
    {
        NONE = 0,

        // 인벤 우측
        IT_WEAR = 21,
        /// <summary>
        /// These are slot counts, not INV_TYPE values. Casting INV_DEFAULT_COUNT.IT_CONSUME gives
        /// 100, not INV_TYPE.IT_CONSUME (8). Several names share 30 or 100, and converting such a
        /// value back to a name can give any of the names that share it.
        /// </summary>
        IT_EQUIP = 30,
        IT_ACCESSORY = 30,
        IT_RIDE = 30,
        IT_COSTUME = 70,
        IT_DECO = 30,
        IT_PET = 40,

        // 인벤 좌측
        IT_CONSUME = 100,
        IT_MATERIAL = 100,
        IT_JEWEL = 100,
        IT_PIECE = 100,
        IT_CARD = 250
    }

    public enum INV_TYPE : byte
    {
        NONE = 0,	// INTERNAL

        MIN,

        // 착용 중인 장비 인벤토리
        EQUIP_START = MIN,                          // INTERNAL

        IT_WEAR = EQUIP_START,                      // INTERNAL
        IT_EQUIP,                                   // INTERNAL
        /// <summary>
        /// EXT_COUNT_START shares the value 2 with IT_EQUIP, so IT_WEAR (1) lies below it and
        /// IT_ACCESSORY (3) above.
        /// </summary>
        EXT_COUNT_START = IT_EQUIP,
        IT_ACCESSORY,                               // INTERNAL
        EQUIP_END,                                  // INTERNAL


        // 소모성 아이템 인벤토리
        ETC_START = EQUIP_END + 4,                      // INTERNAL

        // 아래 네가지는 순서가 변경되면 않됨( 포션 공용 쿨타임 )
        IT_CONSUME = ETC_START,	// = 8				// INTERNAL
        IT_MATERIAL,                                // INTERNAL
        IT_JEWEL,                                   // INTERNAL
        IT_PIECE,                                   // INTERNAL

        IT_CARD,                                    // INTERNAL
        /// <summary>
        /// ETC_END is 13 and MAX is set equal to it, so MAX is one past IT_CARD (12) and serves as
        /// an exclusive bound.
        /// </summary>
        ETC_END,                                    // INTERNAL

        // 카운트 최대
        MAX = ETC_END,

        // Another name for IT_WEAR, the first inventory (MIN).
        CLASS_0 = IT_WEAR
    };

    public enum ITEM_GRADE_COLOR : byte
    {
        NONE = 0,

        WHITE = 1,  // 흰색
        GREEN,      // 녹색
        BLUE,       // 파란
        PURPLE,     // 보라색
        ORANGE      // 주황색
    }

    public enum ITEM_PROCESS_TYPE : byte
    {
        NONE = 0,

        /// <summary>
        /// Every member has an explicit number, and 2 is unused. A new member needs its own number.
        /// Removing one leaves the others unchanged.
        /// </summary>
        USE = 1,			        // 소비형 아이템 사용
        EQUIP = 3,			        // 장비 착용

        // 제작, 강화
        MAKE = 4,			        // 제작
        ENCHANT = 5,		        // 강화
        MAGIC_GRANT = 6,	        // 유니크 능력치 부여
        DISASSEMBLE_EQUIP = 7,      // 분해

        INHERIT = 8,		        // 계승

        APPLY_MAGIC_GRANT = 9,      // 계승 : 유니크 능력치 부여 적용[전승]

        // 싸게 내다 팔기
        SELL_EQUIP = 10,	// 장비 판매
        SELL_ETC = 11,		// 기타 판매

        SYNTHESIS = 12, // 조합
        DONATE = 13, //기부

        WEAR_COLOR_PICK = 14, // 의류 염색

        GRADE_UP = 15, // 등급 업

    }

    public enum ITEM_TYPE : byte
    {
        NONE = 0,

        POTION = 1, // 소모 아이템 (이벤트 아이템 과 통합. )
        ITEM = 2, // 이벤트 전용 아이템
        CURRENCY = 3 // 재화 아이템 --- 게임에서 사용하지 않고 넘겨주는 아이템.
    }

    [System.Flags]
    public enum ITEM_VEST_TYPE : byte
    {
        NONE = 0,
        NONE_TYPE = 0x01,
        EQUIP_TYPE = 0x02,
        /// <summary>
        /// ACQUIRE_TYPE is 2 | 4 = 6, so it carries the EQUIP_TYPE bit, and an EQUIP_TYPE flag test
        /// is also true for it. MAX is 6 | 1 = 7, every bit in use.
        /// </summary>
        ACQUIRE_TYPE = EQUIP_TYPE | ( 1 << 2),
        MAX = ACQUIRE_TYPE | NONE_TYPE,
    };

    public struct IndunFinishStageInfo_
    {
        public int _iStageSeq;

        // ClearTime + DelayTime
        public long _iPlayTime;
        public long _iNextWaitTime;

        // ReceverIndex, Reward
        public List<RewardInfo_> _kContReward;
    }

    public struct IndunNextStageInfo_
    {
        public int _iDungeonIDX;

        public int _iStageSeq;
        public int _iStageIDX;

        // Monster Count
        public long _iMonCount;

        public long _iWaitTime;
        public long _iRemainTotalTime;

        public int _iStageMax;
    }

    public struct IndunPlayRuleDesc_
    {
        public MAP_PLAY_RULE _eMapPlayRule;

        public int _iEnterCountIDX;
        public int _iAdjustGoalMonsterCount;

        public int _iProtectPoint;

        public int _iSummonMonsterID;
        public int _iSummonMonsterCount;

        public short _nAdjustLv;
        public short _nForceLv;

        // 컨텐츠 정산을 보여줘야 하는 지 여부
        public bool _bViewConclusion;

        // 클리어 보상 여부
        public bool _bHasReward;

        public List<int> _kContClearID;

        // 파라메타로 받은 값.
        public int _iCardTowerID;
        public int _iStartStageNo;
        public short _iPvpVirtualRank;
        public string _kRankerName;
    }

    public struct InvenETC
    {
        // Dict< ItemNo, ItemCount >
        public Dictionary<int, int> _kContItemETC;
    }

    public struct InvenEquip
    {
        // Dict< iSlotNo , DB_ItemData_Equip_ >
        public Dictionary<short, DB_ItemData_Equip_> _kContItemEquip;
    }

    public struct InvenStorage_
    {
        // Dict< INV_TYPE, iSlotCount > //확장형 2회 이상이면 1회분  Dictionary로 보관
        public Dictionary<INV_TYPE, short> _kContExtensionInvenCount;

        /// 장비 형 인벤토리
        // Dict<INV_TYPE, InvenEquip_>
        public Dictionary<INV_TYPE, InvenEquip> _kContInvenEquip;

        /// 소비 형 인벤토리
        // Dict< INV_TYPE, InvenETC_>
        public Dictionary<INV_TYPE, InvenETC> _kContInvenETC;
    }

    public struct ItemMake_Req_
    {
        public int _iRecipeNo;
        public int _nCount;
    }

    public struct ItemMove_Req_
    {
        public ItemPos_ _kSrcPos;
        public ItemPos_ _kDstPos;
    }

    public enum ItemOption : byte
    {
        NONE = 0,

        /// <summary>
        /// ZERO and NONE are both 0. The option slots are ZERO through FORTH, 0 to 4.
        /// </summary>
        ZERO = 0,   // MAX_OPTION_INDEX 와 연계됨, OptionNo = _kConOption.Length, 0~3
        FIRST,
        SECOND,
        THIRD,
        FORTH,

        MAX_ITEM_OPTION,// OptionCount //5
        /// <summary>
        /// DEFAULT_OPTION_LV_LIMIT (30) and MAX_ITEM_OPTION_LV (100) are level limits kept in the
        /// same enum, not slot numbers, so they must stay out of slot loops.
        /// </summary>
        DEFAULT_OPTION_LV_LIMIT = 30,
        MAX_ITEM_OPTION_LV = 100
    };

    public enum JEWEL_CATEGORY : byte
    {
        NONE = 0,

        JW_MAX_HP,   // 최대 생명력 보석 5
        JW_DEF_PHY,  // 물리 방어력 보석 6
        JW_DEF_MAG,  // 마법 방어력 보석 7
        JW_ATK_PHY,  // 물리 공격력 보석 8
        JW_ATK_MAG,  // 마법 공격력 보석 9
    }

    public struct KeepAlive_Req_
    {
        /// <summary>
        /// A byte sequence runs 0 to 255 and wraps to 0 in unchecked arithmetic, so a newer ping
        /// can carry a smaller number than an older one.
        /// </summary>
        public byte _byPingSeq;
    }

    public struct LifeTime_
    {
        /// <summary>
        /// This is a long millisecond server timestamp. Adding the int remaining time to it gives
        /// the end time without overflow.
        /// </summary>
        public long _iStartTime;    // ServerTime(Millisec)
        /// <summary>
        /// An int of milliseconds holds at most 2,147,483,647, about 24.8 days, so a longer
        /// remaining time overflows.
        /// </summary>
        public int _iRemainTime;    	// MilliSecond
    }

    public enum MAP_DIFFICULTY : byte
    {
        NONE = 0,

        // MAP_TYPE == DAILY
        EASY,
        NORMAL,
        HARD,
        NIGHTMARE,
        HELL
    }

    public enum MAP_PLAY_RULE : byte
    {
        NONE = 0,

        BASIC,

        // 1. 시나리오 보스 텔포
        GUARD,

        // 2. 일반 적 클리어
        BOMB,

        // 3. 무한 적 재생성
        INFINITE_REGEN,

        // 4. 무한 탑 소탕 시스템
        TOWER,

        // 5. 카드 던전
        CARD_TOWER,

        // 6. PVP
        PVP_VIRTUAL,
        PVP_REAL,

        MAX
    }

    /// <summary>
    /// Causes are numbered implicitly, from 0 to MAX at 48. An insert in the middle renumbers every
    /// later cause. A byte allows at most 255 values.
    /// </summary>
    public enum MONEY_CHANGE_CAUSE : byte
	{
        NONE = 0,

        // 스태미나 자동충전 - 증가
        STAMINA_POINT_HOUR_CHANGE_ADD,

        // 스태미나 교환 퀵슬롯
        STAMINA_POINT_EXCHANGE,

        // 어드민 툴
        GOD_COMMAND,

        // 재화 아이템 사용
        USE_CURRENCY_ITEM,

        // 추가 출력을 통한 구입
        SHOP_BUY,

        TRY_REVIVE,

        // 카드 던전 소탕
        CARD_TOWER_SWEEP,

        ACHIEVEMENT_ACTIVATE,

        // 상성 카드 샵 재고 갱신
        REFRESH_CARD_SHOP,

        // 혼백 무기 강화
        UPGRADE_SOUL_WEAPON,

        // 채널 서버에서 강제로 지급
        BY_CHANNEL_SERVER,

        // 동일 퀘스트 타입에 대한 욕심 보상 + 완료 보상
        COMPLETE_QUEST_TREASURE_BOX,

        // 아이템 판매 > 장비
        ITEM_SELL_EQUIP,

        // 아이템 판매 > 기타
        ITEM_SELL_ETC,

        // 아이템 분해
        ITEM_DISASSEMBLE_EQUIP,

        // 오르비터 강화
        UPGRADE_ORBITER,

        // 별자리 강화
        UPGRADE_STARSIGN,

        // PVP 강화
        UPGRADE_PVP,

        // 탈것 강화
        UPGRADE_RIDING,

        // 한성 강화
        UPGRADE_FACTION,

        // 패키지 상품 사용
        ITEM_USE_PACKAGE,

        // 일일 보상 획득
        TAKE_REWARD_DAILY,

        // 기록 보상 획득
        TAKE_REWARD_HISTORY_TYPE,

        // 횟수 보상 획득
        TAKE_REWARD_ENTER_COUNT_TYPE,

        // 주간 완료 보상 획득
        TAKE_REWARD_WEEKLY_COMPLETE_BONUS,

        // 충전 보상 획득 ( 보상 획득 관련 모두 동일 Reward 모두 동일하니까 TAKE_REWARD라는 이름으로 과금 정책 설정)
        TAKE_REWARD_CHARGE,
        TAKE_REWARD_ACTIVITY,

        DICE_LAB_BONUS,

        // 축복의 주사위
        DICE_EVENT,

        // 카드타워 리셋 비용
        CARD_TOWER_RESET,

        // 카드 구매 
        BUY_CARD,

        // 요정탑 소탕
        FAIRY_TOWER_SWEEP,

        // 인던 소탕
        DUNGEON_SWEEP,

        // 퀘스트 완료   > 기본, 컨덴츠, 번외, 서브 등
        QUEST_FINISH,

        // 진행 퀘스트 완료   > 거울 던전, 인던, 서버 퀘스트
        QUEST_ADVANCE_FINISH,

        // 퀘스트 소탕 던전
        QUEST_SWEEP,
        // 중복퀘스트 일일 대신보상
        QUEST_PACK_DAILY_CLEAR_REWARD,
        QUEST_PACK_SUB_CLEAR_REWARD,

        // 상인궁에서 퀴즈 답 제출시에 삭감
        QUIZ_ANSWER,

        // 길드 성소 업그레이드
        SANCTUM_UPGRADE,

        // 길드 성소 상점 초기화
        SANCTUM_SHOP_RESET,

        // 길드 성소 상점 구매
        SANCTUM_SHOP_BUY,

        // 기공 업그레이드
        SKILL_UPGRADE,

        // 룬 업그레이드
        UPGRADE_RUNE,

        // 활동 보상
        ACTIVITY_REWARD,

        // 길드 연구소 수령
        SANCTUM_RESEARCH_RESULT,

        // 길드 목장 수령
        SANCTUM_FARM_RESULT,

        /// <summary>
        /// MAX is one past SANCTUM_FARM_RESULT, so new causes go before it.
        /// </summary>
        MAX
    }

    public enum MONEY_TYPE : byte
    {
        // 아래 ARR 값은 순서 바뀌면 않됨
        NONE = 0,

        MIN = 0,	// INTERNAL

        /// <summary>
        /// ARR_MIN shares the value 1 with GOLD, while MIN and NONE are both 0. The currencies run
        /// from 1 (GOLD) to 16 (STAMINA_POINT).
        /// </summary>
        ARR_MIN = 1,
        GOLD = 1,	// 골드   
        DIA_CASH,	// 캐시   - 파랑색
        DIA_EVENT,	// 이벤트 - 빨강색
        SOUL_POINT,	// 혼백 강화 포인트
        ORBITER_POINT,  // 오르비터 강화 포인트
        PET_POINT,      // 탈 것 강화 포인트
        STAR_POINT,     // 생명력 강화 포인트
        PVP_POINT,      // 투기장 강화 포인트
        CARD_POINT,     // 카드 상점 포인트
        SANCTUM_POINT,  // 길드 성소 포인트
        GUILD_POINT,    // 길드 포인트
        EVENT_POINT,    // 이벤트 포인트
        HONOR_POINT,    // 명예 포인트
        ACHIEVEMENT_POINT,  // 업적 대표 포인트
        ACTIVITY_POINT, // 활동 포인트 ( 길드가입, 친구맺기 )
        STAMINA_POINT,  // 스태미나

        MAX,	// INTERNAL
        /// <summary>
        /// CURRENCY_REAL is 18, past MAX (17), so loops from ARR_MIN up to MAX never reach it.
        /// </summary>
        CURRENCY_REAL,	// 재화 아이템.

        // Another name for DIA_CASH, the bought diamonds.
        DIA = DIA_CASH,
    }

    public struct MailData
    {
        //== db
        public long mail_idx;
        public string subject;
        public string contents;
        public bool is_read;
        public bool is_take;
        public DBTIMESTAMP_EX_ will_delete_date;

        public int item_no;
        public int item_count;

    }



    public struct MapFinishInfo_
    {
        public IndunPlayRuleDesc_ _kIndunPlayRuleDesc;
        public bool _bIsClear;

        public long _kFinishWaitTime; //부활대기 혹은 종료대기
    }

    public struct NfyPartnershipUpdate_
    {
        public long _kUnitIDX;
        public int _iPartnerShipNo;
    }


    public enum PARTY_GOAL_TYPE : byte
    {
        NONE = 0,

        INDDUN,

        // 막강함 미션 수락하면 이게 들어감
        MISSION,

        // 전쟁터 입장
        WAR_FIELD,

        /// <summary>
        /// MAX is 4, one past WAR_FIELD.
        /// </summary>
        MAX
    }

    public enum PARTY_PROCESS_TYPE : byte
    {
        NONE = 0,

        MIN = CREATE,

        /// <summary>
        /// MIN is defined as CREATE, so CREATE must keep its explicit 1. Without it, CREATE would
        /// count on from MIN and the two would be defined by each other, which does not compile.
        /// </summary>
        CREATE = 1,
        JOIN,
        EXIT,
        BAN,
        PLAY,
        LIST,
        INFO,

        MAX
    }

    public enum PC_JOB : byte
    {
        NONE = 0,

        ROYAL_KNIGHT = 1,
        WAR_CHIEF = 2,
        ASSASSIN = 3,
        ELF_STRIKER = 4,
    }

    public enum PET_CATEGORY : byte
    {
        NONE = 0,

        BALANCE = 1,
        ATTACK = 2,
        DEFENCE = 3
    }

    /// <summary>
    /// This enum has no access modifier, so it is internal and cannot be seen outside this
    /// assembly.
    /// </summary>
    enum PET_SKILL
    {
        MAX_PET_SKILL = 10,
    }

    public enum PIECE_CATEGORY : byte
    {
        NONE = 0,

        PET_GRADE_UP = 1,    // 펫 승급 조각
        CLOTH_PIECE = 2,    // 천 조각
        SKILLSET_PIECE = 3,    // 스킬셋 조각
        ACCESSORY_PIECE = 4,    // 액세서리 조각
        WEAPONSET_PIECE = 5,    // 무기세트 조각
        TREASURE_MAP_PIECE = 6,    // 보물맵 조각
        CHAIR_PIECE = 7,       // 의자
        TRANSFORM_PIECE = 8,    // 변신 조각
    }

    public enum PVP_PROCESS_TYPE : byte
    {
        NONE = 0,

        MIN = GET_LIST,

        /// <summary>
        /// GET_LIST needs its explicit 1 because MIN is defined as GET_LIST. FIGHT is then 2 and
        /// MAX is 3.
        /// </summary>
        GET_LIST = 1,
        FIGHT,

        MAX,
    }

    public enum PacketVersion
    {
        Ver = 20170207 // year month week packet_count
    }

    public struct PartyBan_Arg_
    {
        public long _kUnitIDX;
    }

    public struct PartyCreate_Arg_
    {
        public int _iDungeonIDX;
    }

    public struct PartyDungeonEnqueue_Req_
    {
        public int GrpIndunNo;
    }

    public struct PartyExit_Arg_
    {
        public int _iDungeonIDX;
    }

    public struct PartyJoin_Arg_
    {
        public int _iDungeonIDX;
        public long _kPartyRoomQuid;
    }

    public struct PartyList_Arg_
    {
        public int _iDungeonIDX;
    }

    public struct PartyRoomCondition
    {
        public List<PartySlotCondition> _kContPartySlot;
    }

    public struct PartyRoomList
    {
        // Dict<파티룸QUID, PartyRoom>
        public Dictionary<long, PartyRoomCondition> _kContRoom;
    }

    public struct PartySlotCondition
    {
        public long _kUnitIDX;

        public int _iClassNo;
        public short _nLv;

        public string _kUnitName;
    }

    public struct PocketMoney
    {
        // List< MONEY_TYPE , 입수량 >
        // List< ItemIdx	, 획득 수량 >
        public List<long> _kArrMoney;
    }

    public struct Process_Stone_Req_
    {
        public STONE_PROCESS_TYPE ProcessType;
        public STONE_TYPE StoneType;
    }

    public struct ProgressQuestValue_
    {
        public int iObjectID;
    }
}
