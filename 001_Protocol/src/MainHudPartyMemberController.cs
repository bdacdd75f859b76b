/*
 * Turns each non-null party member list the model publishes into HUD entries. Every member except
 * the main unit is built through the injected factory and passed to the model one by one. The
 * frame load and unload hooks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;
using Zenject;

public class MainHudPartyMemberController : ViewController<IMainHudPartyMemberViewModelSetter>
{
    private readonly IUnit _mainUnit;
    private readonly PartyMemberHudInfo.Factory _factory;
    
    public MainHudPartyMemberController(IMainHudPartyMemberViewModelSetter model, [Inject(Id = "MAIN")] IUnit mainUnit, PartyMemberHudInfo.Factory factory) : base(model)
    {
        _mainUnit = mainUnit;
        _factory = factory;

        Model.WhenSetPartyMember.Where(e => e != null).Subscribe(WhenSetPartyMember).AddTo(_disposable);
    }

    private void WhenSetPartyMember(IList<PartySlotCondition> members)
    {
        // The main unit is filtered out by Quid so it gets no HUD entry of its own. This is a
        // deferred query, so enumerating it later reads the list again.
        _memberConditions = members.Where(e => e._kUnitIDX != _mainUnit.Quid);
        
        _memberConditions.Each(m =>
        {
            Model.AddPartyMemberHudInfo(MakePartyMemberHudInfo(m));
        });
    }

    private PartyMemberHudInfo MakePartyMemberHudInfo(PartySlotCondition condition)
    {
        return _factory.Create(condition);
    }

    protected override void OnFrameLoaded()
    {
        
    }

    protected override void OnFrameUnloaded()
    {
        
    }

    public override void Dispose()
    {
        base.Dispose();
        // The base class is disposed first, then this controller's subscription to
        // WhenSetPartyMember.
        _disposable.SafeDispose();
    }

    private readonly CompositeDisposable _disposable = new CompositeDisposable();
    private IEnumerable<PartySlotCondition> _memberConditions;
}
