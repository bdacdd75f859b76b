using System;
using System.Collections.Generic;
using UniRx;

// The party member HUD: the member list from the server and one HUD info per member shown.
public class MainHudPartyMemberViewModel : ViewModel, IMainHudPartyMemberViewModel, IMainHudPartyMemberViewModelSetter
{
    readonly ReactiveCommand<IList<Protocol.PartySlotCondition>> _whenSetPartyMember = new ReactiveCommand<IList<Protocol.PartySlotCondition>>();

    public ReactiveCollection<PartyMemberHudInfo> PartyMemberHudInfos { get; } = new ReactiveCollection<PartyMemberHudInfo>();

    public IObservable<IList<Protocol.PartySlotCondition>> WhenSetPartyMember { get { return _whenSetPartyMember; } }

    public void SetPartyMember(IList<Protocol.PartySlotCondition> members)
    {
        _whenSetPartyMember.Execute(members);
    }

    public void AddPartyMemberHudInfo(PartyMemberHudInfo info)
    {
        PartyMemberHudInfos.Add(info);
    }
}
