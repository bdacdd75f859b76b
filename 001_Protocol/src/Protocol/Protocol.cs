namespace Protocol
{
    /// <summary>
    /// Byte-backed like most enums here, so values must stay within 0-255 and match the peer's
    /// numbering; append rather than renumber.
    /// </summary>
    public enum ABIL_FACTOR_TYPE :byte
    {
        /// <summary>
        /// Zero is the default of every enum, so an unset or zero-filled field reads as NONE.
        /// </summary>
        NONE                     =    0,    // NONE
        FIELD_MON                =    1,    // 필드몹 스탯-일반몹
        FIELD_MON_ATT            =    2,    // 필드몹 스탯-일반몹-공격력
        FIELD_MON_DEF            =    3,    // 필드몹 스탯-일반몹-방어력
        FIELD_MON_CRI            =    4,    // 필드몹 스탯-일반몹-치명확률
        FIELD_MON_HP             =    5,    // 필드몹 스탯-일반몹-레벨 체력
        FIELD_ELITE              =    6,    // 필드몹 스탯-정예
        FIELD_BOSS               =    7,    // 필드몹 스탯-보스
        SCENARIO_MON             =    8,    // 시나리오몹 스탯-일반
        SCENARIO_ELITE           =    9,    // 시나리오몹 스탯-정예
        SCENARIO_BOSS            =    10,    // 시나리오몹 스탯-보스
        INDUN_EXP_MON            =    11,    // 넘나들자 경험치-일반
        INDUN_EXP_ELITE          =    12,    // 넘나들자 경험치-정예
        INDUN_EXP_BOSS           =    13,    // 넘나들자 경험치-보스
        INDUN_GOLD_MON           =    14,    // 넘나들자 골드-일반
        INDUN_GOLD_ELITE         =    15,    // 넘나들자 골드-정예
        INDUN_GOLD_BOSS          =    16,    // 넘나들자 골드-보스
        INDUN_CRAFT_MON          =    17,    // 넘나들자 제작-일반
        INDUN_CRAFT_ELITE        =    18,    // 넘나들자 제작-정예
        INDUN_CRAFT_BOSS         =    19,    // 넘나들자 제작-보스
        INDUN_SUMMON_STONE       =    20,    // 넘나들자 소환석
        DUMMY_1_ELITE            =    21,    // 더미몹 스탯-정예
        DUMMY_1_BOSS             =    22,    // 더미몹 스탯-보스
        DUMMY_2_MON              =    23,    // 멸망 몬스터 스탯-일반
        DUMMY_2_ELITE            =    24,    // 멸망 몬스터 스탯-정예
        DUMMY_2_BOSS             =    25,    // 멸망 몬스터 스탯-보스
        DUMMY_3_MON              =    26,    // 멸망 차원몹 스탯-일반
        DUMMY_3_ELITE            =    27,    // 멸망 차원몹 스탯-정예
        DUMMY_3_BOSS             =    28,    // 멸망 차원몹 스탯-보스
        /// <summary>
        /// One past the last factor, usable as a count; keep it last and raise it when adding
        /// entries.
        /// </summary>
        MAX                      =    29,    // 최대값
    }

    public enum ACHIEVEMENT_PROCESS_TYPE :byte
    {
        NONE                     =    0,    // NONE
        ACHIEVEMENT_ACTIVATE     =    1,    // 활성화
        CARD_COLLECT             =    2,    // 카드 도감
        SELECT_HP_BAR_BG         =    3,    // HP 바 꾸미기
    }

    public enum ACHIEVEMENT_TYPE :byte
    {
        NONE                     =    0,    // NONE
        ACHIEVEMENT              =    1,    // achievement
        CARD_COLLECT             =    2,    // card collect
        NAME_TITLE               =    3,    // name title
    }

    public enum ACTIVITY_TYPE :byte
    {
        NONE                     =    0,    // NONE
        ENTER_COUNT              =    1,    // 입장 횟수
    }

    /// <summary>
    /// Sent ahead of unit data; the flags tell whether the unit is new and whether all of its data
    /// follows.
    /// </summary>
    public struct AddUnit_Header_
    {
        public UNIT_TYPE _eUnitType;    // 어떤 타입의 유닛인지
        public long _iNow;    // 패킷 보낸 시간
        public bool _bIsFirstAdd;    // 처음으로 추가되는 유닛인지
        public bool _bIsGhost;    // 유령 상태의 유닛인지 (소환수는 미사일 사용 가능)
        public bool _bIsFullData;    // 전부 데이터를 보낸다
    }

    /// <summary>
    /// Int-backed, unlike its neighbours, so it is four bytes wide when written as its underlying
    /// type.
    /// </summary>
    public enum AttackDmgType :int
    {
        NONE                     =    0,    // NONE
        PHYSICAL                 =    1,    // 물리
        MAGICAL                  =    2,    // 마법
    }

    public enum BoardSortType :byte
    {
        NONE                     =    0,    // NONE
        RATE                     =    1,    // 평점
        LASTEST                  =    2,    // 최근
        MY_EVALUATION            =    3,    // 나의 평가
    }

    public enum CAMP_GUARD_TYPE :byte
    {
        NONE                     =    0,    // NONE
        MONSTER                  =    1,    // 거점수비몬
        PC                       =    2,    // PC
    }
}
