/*
 * Feeds MainGamePacketHandler a unit-transaction notice whose first events have no model, and
 * checks the level event after them still reaches the unit bound as MAIN.
 */
using Protocol;
using Xunit;

public class PacketHandlerTests
{
    // Kinds no model keeps are read past by their struct, so the events after them still apply.
    [Fact]
    public void EventsAfterAKindWithNoModelStillApply()
    {
        var container = new Zenject.DiContainer();
        var unit = new UnitBase();
        container.BindInstance<IUnit>(unit).WithId("MAIN");
        container.Bind<MainGamePacketHandler>().AsSingle();
        // The count 3 covers the three events that follow.
        var stream = Network.Stream.New().Push(UNIT_TRAN_TYPE.NONE).Push(3)
            .Push(UNIT_TRAN_EVENT_TYPE.COSTUME).Push(new Costume_Impl_())
            .Push(UNIT_TRAN_EVENT_TYPE.LATEST_LOGIN_DATE).Push(new DBTIMESTAMP_EX_ { year = 2026 })
            .Push(UNIT_TRAN_EVENT_TYPE.LEVEL).Push(new Changed_Level_ { _nLevel_New = 4 });

        Assert.True(container.Resolve<MainGamePacketHandler>().Handle(STREAM_TYPE.NFY_UNIT_TRAN, Network.Stream.New(stream.ToBytes())));
        Assert.Equal(4, unit.Level);
    }
}
