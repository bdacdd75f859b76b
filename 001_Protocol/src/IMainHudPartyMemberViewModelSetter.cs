/*
 * The main HUD's party members: set from a list of slot conditions and announced through a stream,
 * plus a per-member HUD info collection extended by Add.
 */
using System;
using System.Collections.Generic;

public interface IMainHudPartyMemberViewModelSetter
{
    IObservable<IList<Protocol.PartySlotCondition>> WhenSetPartyMember { get; }
    void SetPartyMember(IList<Protocol.PartySlotCondition> members);
    void AddPartyMemberHudInfo(PartyMemberHudInfo info);
    UniRx.IReadOnlyReactiveCollection<PartyMemberHudInfo> PartyMemberHudInfos { get; }
}
