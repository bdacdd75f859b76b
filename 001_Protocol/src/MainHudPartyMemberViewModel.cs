using System;
using System.Collections.Generic;
using UniRx;

// The party member HUD: the member list from the server and one HUD info per member shown. A new
// list replaces the members shown, and the HUD shows while it has any.
public class MainHudPartyMemberViewModel : ViewModel, IMainHudPartyMemberViewModel, IMainHudPartyMemberViewModelSetter
{
    readonly ReactiveCommand<IList<Protocol.PartySlotCondition>> _whenSetPartyMember = new ReactiveCommand<IList<Protocol.PartySlotCondition>>();

    readonly ReactiveCollection<PartyMemberHudInfo> _partyMemberHudInfos = new ReactiveCollection<PartyMemberHudInfo>();

    public IReadOnlyReactiveCollection<PartyMemberHudInfo> PartyMemberHudInfos { get { return _partyMemberHudInfos; } }

    public IObservable<IList<Protocol.PartySlotCondition>> WhenSetPartyMember { get { return _whenSetPartyMember; } }

    public void SetPartyMember(IList<Protocol.PartySlotCondition> members)
    {
        _partyMemberHudInfos.Clear();
        _whenSetPartyMember.Execute(members);
        SetVisible(PartyMemberHudInfos.Count > 0);
    }

    public void AddPartyMemberHudInfo(PartyMemberHudInfo info)
    {
        _partyMemberHudInfos.Add(info);
    }
}
