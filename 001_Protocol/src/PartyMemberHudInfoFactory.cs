using Zenject;

/// <summary>
/// Builds a PartyMemberHudInfo for a party slot's condition through the container.
/// </summary>
public class PartyMemberHudInfoFactory : IFactory<Protocol.PartySlotCondition, PartyMemberHudInfo>
{
    [Inject] DiContainer _container = null;

    public PartyMemberHudInfo Create(Protocol.PartySlotCondition condition) => _container.Instantiate<PartyMemberHudInfo>(condition);
}
