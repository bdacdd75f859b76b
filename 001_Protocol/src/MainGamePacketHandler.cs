/*
 * Handles two stream types and returns false for the rest. NFY_PARTY_PROCESS goes to HandleParty.
 * NFY_UNIT_TRAN is read in order: the transaction type raises WhenNotifyStart, then each event
 * goes to Apply. WhenNotifyFinished fires after the loop even when it stops early. Apply pops the
 * struct of each listed kind and passes it to the optional model injected for it, and returns
 * false only for a kind it does not list.
 */
using System;
using Protocol;
using UniRx;
using Zenject;

// Takes the server's unit transactions (NFY_UNIT_TRAN: the UNIT_TRAN_TYPE, then a count of events,
// each a UNIT_TRAN_EVENT_TYPE and its Changed_* struct) and applies each change to the model that
// waits for it. The models are optional, as a scene binds only some of them.
public class MainGamePacketHandler : IPacketHandler
{
    /// <summary>
    /// Raised before any event of a transaction is applied, with its UNIT_TRAN_TYPE.
    /// </summary>
    private readonly ReactiveCommand<UNIT_TRAN_TYPE> _whenNotifyStart = new ReactiveCommand<UNIT_TRAN_TYPE>();
    /// <summary>
    /// Raised for each ITEM_ETC change, after inventory and book have taken it.
    /// </summary>
    private readonly ReactiveCommand<Changed_ItemInfo_ETC_> _whenNotifyItemEtc = new ReactiveCommand<Changed_ItemInfo_ETC_>();
    /// <summary>
    /// Raised after the event loop ends, including when an unlisted kind stopped it.
    /// </summary>
    private readonly ReactiveCommand<UNIT_TRAN_TYPE> _whenNotifyFinished = new ReactiveCommand<UNIT_TRAN_TYPE>();

    /// <summary>
    /// Each field is filled only if the scene binds that type, otherwise left null, and each use
    /// checks its field first.
    /// </summary>
    [InjectOptional] private InventoryStorage _inventoryStorage;
    [InjectOptional] private BookModel _bookModel;
    [InjectOptional] private QuestController _questController;
    [InjectOptional] private QuizInfoModel _quizInfoModel;
    [InjectOptional] private SanctumStateModel _sanctumStateModel;
    /// <summary>
    /// Only a binding registered with the id MAIN fills this, as with _unit and _coolTimeModel.
    /// </summary>
    [InjectOptional(Id = "MAIN")] private ClearRecoredModel _clearRecoredModel;
    [InjectOptional] private Model.EnterCountModel _enterCountModel;
    /// <summary>
    /// Party packets need _dungeonParty; without it _partyMember is not fed either.
    /// </summary>
    [InjectOptional] private IDungeonPartyViewModelSetter _dungeonParty;
    [InjectOptional] private IMainHudPartyMemberViewModelSetter _partyMember;
    /// <summary>
    /// The MAIN unit takes ABIL, EXP, LEVEL, skill, exterior and soul weapon state changes.
    /// </summary>
    [InjectOptional(Id = "MAIN")] private IUnit _unit;
    [InjectOptional(Id = "MAIN")] private CoolTimeModel _coolTimeModel;
    [InjectOptional] private Model.History _history;
    [InjectOptional] private Model.CardShopCandidateModel _cardShopCandidateModel;
    [InjectOptional] private ExteriorStorageModel _exteriorStorageModel;
    [InjectOptional] private AchievementController _achievementController;

    /// <summary>
    /// For one transaction, subscribers see start, then any ITEM_ETC changes in packet order, then
    /// finish.
    /// </summary>
    public IObservable<UNIT_TRAN_TYPE> WhenNotifyStart => _whenNotifyStart;
    public IObservable<Changed_ItemInfo_ETC_> WhenNotifyItemEtc => _whenNotifyItemEtc;
    public IObservable<UNIT_TRAN_TYPE> WhenNotifyFinished => _whenNotifyFinished;

    public bool Handle(STREAM_TYPE type, Network.Stream stream)
    {
        // Checked first because party packets have their own layout and never reach the
        // transaction loop.
        if (type == STREAM_TYPE.NFY_PARTY_PROCESS)
            return HandleParty(stream);
        // Returning false leaves the packet for the next handler.
        if (type != STREAM_TYPE.NFY_UNIT_TRAN)
            return false;

        // The packet fixes the read order: type, then count, then the events.
        var tranType = stream.Pop<UNIT_TRAN_TYPE>();
        _whenNotifyStart.Execute(tranType);
        // Example: count 3 with EXP, ELIXIR and then an unlisted kind. EXP sets Exp, ELIXIR is
        // read past, and the third ends the loop. A count of zero or less applies nothing, but
        // both notices still fire.
        for (var count = stream.Pop<int>(); count > 0; count--)
        {
            // A kind with no model here is still read past by its struct; an unknown kind has no
            // known length, so the rest is dropped.
            if (!Apply(stream.Pop<UNIT_TRAN_EVENT_TYPE>(), tranType, stream))
                break;
        }

        // Fires whether the loop ran out or broke.
        _whenNotifyFinished.Execute(tranType);
        // True even when events were dropped, since the packet belonged to this handler.
        return true;
    }

    // NFY_PARTY_PROCESS: the PARTY_PROCESS_TYPE, then the rooms of the party dungeon (all of them,
    // or for INFO only the room told of); the party HUD gets the members of the unit's room.
    private bool HandleParty(Network.Stream stream)
    {
        // Both values are popped before the null check, so the packet is read through even with no
        // party view model bound.
        var processType = stream.Pop<PARTY_PROCESS_TYPE>();
        var rooms = stream.Pop<PartyRoomList>();
        if (_dungeonParty == null)
            return true;
        // INFO updates only the room told of; any other process type passes the whole list to
        // SetRooms.
        if (processType == PARTY_PROCESS_TYPE.INFO)
            _dungeonParty.UpdateRoom(ref rooms);
        else
            _dungeonParty.SetRooms(ref rooms);
        DungeonPartyViewModel.PartyRoom room;
        // The unit's own room is found by MyRoomIndex; with none, the HUD gets an empty list
        // rather than null. When _partyMember is null, the null-conditional call skips the lookup
        // as well.
        _partyMember?.SetPartyMember(_dungeonParty.TryGetValue(_dungeonParty.MyRoomIndex.Value, out room)
            ? room.RoomCondition._kContPartySlot : new System.Collections.Generic.List<PartySlotCondition>());
        return true;
    }

    /// <summary>
    /// Returns true for any listed kind and false otherwise, which ends Handle's loop.
    /// </summary>
    private bool Apply(UNIT_TRAN_EVENT_TYPE eventType, UNIT_TRAN_TYPE tranType, Network.Stream stream)
    {
        // Events sit back to back in the stream, so a case that reads the wrong size shifts every
        // event after it.
        switch (eventType)
        {
            // Equipment changes go to both inventory and book.
            case UNIT_TRAN_EVENT_TYPE.ITEM_EQUIP:
                var equip = stream.Pop<Changed_ItemInfo_Equip_>();
                _inventoryStorage?.UpdateInven(ref equip);
                _bookModel?.UpdateInven(ref equip);
                return true;
            // Also announced through WhenNotifyItemEtc, after both models have it.
            case UNIT_TRAN_EVENT_TYPE.ITEM_ETC:
                var etc = stream.Pop<Changed_ItemInfo_ETC_>();
                _inventoryStorage?.UpdateInven(ref etc);
                _bookModel?.UpdateInven(ref etc);
                _whenNotifyItemEtc.Execute(etc);
                return true;
            case UNIT_TRAN_EVENT_TYPE.RUNE:
                var rune = stream.Pop<Changed_Rune_>();
                _inventoryStorage?.UpdateRune(ref rune);
                return true;
            // Passed by value, where most cases here pass by ref.
            case UNIT_TRAN_EVENT_TYPE.QUEST:
                var quest = stream.Pop<Changed_Quest_>();
                _questController?.Update(quest);
                return true;
            case UNIT_TRAN_EVENT_TYPE.QUIZ:
                var quiz = stream.Pop<Changed_Quiz_>();
                _quizInfoModel?.ChangeQuizInfo(quiz);
                return true;
            case UNIT_TRAN_EVENT_TYPE.SANCTUM:
                var sanctum = stream.Pop<Changed_Sanctum_>();
                _sanctumStateModel?.ChangeSanctum(ref sanctum);
                return true;
            case UNIT_TRAN_EVENT_TYPE.CLEAR_RECORD:
                var record = stream.Pop<Changed_ClearRecord_>();
                _clearRecoredModel?.Update(ref record);
                return true;
            // Both enter count kinds use _enterCountModel: the reset goes to SetYesterday, the
            // value to Update.
            case UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_CLEAR:
                var reset = stream.Pop<Changed_EnterCount_Reset_>();
                _enterCountModel?.SetYesterday(ref reset);
                return true;
            case UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_VALUE:
                var value = stream.Pop<Changed_EnterCount_Value_>();
                _enterCountModel?.Update(ref value);
                return true;
            // Passes the new value together with the transaction type and _eResult.
            case UNIT_TRAN_EVENT_TYPE.ABIL:
                var abil = stream.Pop<Changed_Abil_>();
                _unit?.Abilities.Set(abil._eAbilType, abil._iValue_New, tranType, abil._eResult);
                return true;
            case UNIT_TRAN_EVENT_TYPE.EXP:
                var exp = stream.Pop<Changed_Exp_>();
                // Assigns the new total through the unit's setter, replacing the old exp rather
                // than adding to it.
                if (_unit != null) _unit.Exp = exp._iExp_New;
                return true;
            case UNIT_TRAN_EVENT_TYPE.LEVEL:
                var level = stream.Pop<Changed_Level_>();
                if (_unit != null) _unit.Level = level._nLevel_New;
                return true;
            // Only the money type and its new amount are passed on.
            case UNIT_TRAN_EVENT_TYPE.MONEY:
                var money = stream.Pop<Changed_Money_>();
                _inventoryStorage?.UpdateMoney(money._eMoneyType, money._iMoney_New);
                return true;
            case UNIT_TRAN_EVENT_TYPE.STONE:
                var stone = stream.Pop<Changed_Stone_>();
                _inventoryStorage?.UpdateStone(stone._eStoneType, ref stone._kStoneData_New);
                return true;
            case UNIT_TRAN_EVENT_TYPE.INV_COUNT:
                var invCount = stream.Pop<Changed_InvCount_>();
                _inventoryStorage?.UpdateExtensionInvenCount(invCount._eInvType, invCount._nInvCount_New);
                return true;
            // The three skill kinds need both _unit and its LearnedSkillModel; if either is
            // missing the call is skipped after the struct is popped.
            case UNIT_TRAN_EVENT_TYPE.SKILL_LEARNED:
                var skill = stream.Pop<Changed_Skill_>();
                _unit?.LearnedSkillModel?.LearnSkill(skill._iSkillNo, skill._bySkillLv_New);
                return true;
            case UNIT_TRAN_EVENT_TYPE.SKILL_SLOT_DEFAULT:
                var slot = stream.Pop<Changed_SkillSlot_Default_>();
                _unit?.LearnedSkillModel?.ChangedDefaultSkillslot(slot._bySlotIndex, slot._bySkillLv_New);
                return true;
            case UNIT_TRAN_EVENT_TYPE.SKILL_SLOT_RUNE_DISK:
                var runeDisk = stream.Pop<Changed_SkillSlot_RuneDisk_>();
                _unit?.LearnedSkillModel?.ChangedSlotRuneDisk(runeDisk._bySlotIndex, runeDisk._iSkillNo_New);
                return true;
            // Uses the MAIN cool time model, with the index and remaining time.
            case UNIT_TRAN_EVENT_TYPE.COOL_TIME:
                var coolTime = stream.Pop<Changed_CoolTime_>();
                _coolTimeModel?.AddCoolTime(coolTime._iCoolTimeIdx, coolTime._iRemainTime);
                return true;
            // History takes a dictionary by ref, so the single change is wrapped as one entry,
            // type mapped to its new value.
            case UNIT_TRAN_EVENT_TYPE.HISTORY:
                var history = stream.Pop<Changed_History_>();
                var values = new System.Collections.Generic.Dictionary<HISTORY_TYPE, long> { { history._eHistoryType, history._iValue_New } };
                _history?.Set(ref values);
                return true;
            case UNIT_TRAN_EVENT_TYPE.EXTERIOR:
                var exterior = stream.Pop<Changed_Exterior_>();
                _unit?.ExteriorStateModel.Set(exterior._eExteriorType, exterior._kExteriorState_New);
                return true;
            case UNIT_TRAN_EVENT_TYPE.RIDE:
                _exteriorStorageModel?.AddRide(stream.Pop<Ride_Impl_>());
                return true;
            case UNIT_TRAN_EVENT_TYPE.CARD_SHOP:
                var cardShop = stream.Pop<Changed_CardShop_>();
                _cardShopCandidateModel?.Set(ref cardShop._kCardShopCandidate_New);
                return true;
            // Copies the selected soul weapon number and level onto the unit's model, and is
            // skipped without a unit.
            case UNIT_TRAN_EVENT_TYPE.SOUL_WEAPON_STATE:
                var soulWeapon = stream.Pop<SoulWeaponState_>();
                if (_unit != null)
                {
                    _unit.SoulWeaponStateModel.SelectSoulWeaponNo = soulWeapon._SoulWeaponNo;
                    _unit.SoulWeaponStateModel.SelectSoulWeaponLevel = soulWeapon._SoulWeaponLv;
                }
                return true;
            case UNIT_TRAN_EVENT_TYPE.ACHIEVEMENT:
                var achievement = stream.Pop<Changed_Achievement_>();
                _achievementController?.Update(ref achievement);
                return true;
            // Kinds no model here keeps: read past.
            case UNIT_TRAN_EVENT_TYPE.ELIXIR: stream.Pop<Changed_Abil_>(); return true;
            // NAME_TITLE and UNLOCK_CONTENTS each carry a single int.
            case UNIT_TRAN_EVENT_TYPE.NAME_TITLE:
            case UNIT_TRAN_EVENT_TYPE.UNLOCK_CONTENTS: stream.Pop<int>(); return true;
            case UNIT_TRAN_EVENT_TYPE.COSTUME: stream.Pop<Costume_Impl_>(); return true;
            case UNIT_TRAN_EVENT_TYPE.PET: stream.Pop<Pet_Impl_>(); return true;
            case UNIT_TRAN_EVENT_TYPE.ORBITER_MODEL: stream.Pop<OrbiterModel_Impl_>(); return true;
            case UNIT_TRAN_EVENT_TYPE.EFFECT: stream.Pop<EffectState_>(); return true;
            case UNIT_TRAN_EVENT_TYPE.LIFE_TIME: stream.Pop<LifeTime_>(); return true;
            case UNIT_TRAN_EVENT_TYPE.INSTANT_ZONE_INFO: stream.Pop<IndunPlayRuleDesc_>(); return true;
            // The three timestamp kinds share DBTIMESTAMP_EX_.
            case UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_TIME:
            case UNIT_TRAN_EVENT_TYPE.LATEST_LOGIN_DATE:
            case UNIT_TRAN_EVENT_TYPE.LATEST_LOGOUT_DATE: stream.Pop<DBTIMESTAMP_EX_>(); return true;
            // Both position kinds read a UnitPosition_.
            case UNIT_TRAN_EVENT_TYPE.POS:
            case UNIT_TRAN_EVENT_TYPE.LATEST_SAVE_POS: stream.Pop<UnitPosition_>(); return true;
            // These read SoulWeapon_ and drop it, unlike SOUL_WEAPON_STATE above, which is
            // applied.
            case UNIT_TRAN_EVENT_TYPE.SOUL_WEAPON_LV:
            case UNIT_TRAN_EVENT_TYPE.SOUL_WEAPON_SELECT: stream.Pop<SoulWeapon_>(); return true;
        }

        // Reached only for a kind that no case lists, since every case returns true.
        return false;
    }
}
