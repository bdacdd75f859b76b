/*
 * Byte-backed enum of unit transaction event codes spaced in steps of five, from ACHIEVEMENT at 5
 * up to UNLOCK_CONTENTS at 170, with ABIL at 1 and MAX at 171. Related subkinds take consecutive
 * values inside a step, such as ENTER_COUNT at 40 to 42, SKILL_SLOT at 155 to 157 and SOUL_WEAPON
 * at 160 to 162.
 */
namespace Protocol
{
    public enum UNIT_TRAN_EVENT_TYPE : byte
    {
        NONE = 0,
        ABIL = 1,
        ACHIEVEMENT = 5,
        CARD_SHOP = 10,
        CLEAR_RECORD = 15,
        COOL_TIME = 20,
        COSTUME = 25,
        EFFECT = 30,
        ELIXIR = 35,
        ENTER_COUNT_CLEAR = 40,
        ENTER_COUNT_TIME = 41,
        ENTER_COUNT_VALUE = 42,
        EXP = 45,
        EXTERIOR = 50,
        HISTORY = 55,
        INSTANT_ZONE_INFO = 60,
        INV_COUNT = 65,
        ITEM_EQUIP = 70,
        ITEM_ETC = 75,
        LATEST_LOGIN_DATE = 80,
        LATEST_LOGOUT_DATE = 85,
        LATEST_SAVE_POS = 90,
        LEVEL = 95,
        LIFE_TIME = 100,
        MONEY = 105,
        NAME_TITLE = 110,
        ORBITER_MODEL = 115,
        PET = 120,
        POS = 125,
        QUEST = 130,
        QUIZ = 135,
        RIDE = 140,
        RUNE = 145,
        SANCTUM = 150,
        SKILL_LEARNED = 155,
        SKILL_SLOT_DEFAULT = 156,
        SKILL_SLOT_RUNE_DISK = 157,
        SOUL_WEAPON_LV = 160,
        SOUL_WEAPON_SELECT = 161,
        SOUL_WEAPON_STATE = 162,
        STONE = 165,
        UNLOCK_CONTENTS = 170,
        MAX = 171,
    }
}
