using Protocol;
using Zenject;

// The legend menu: the main unit it shows and the rune disk enchant request it sends.
public class MainHUDLegendMenuViewModel : ViewModel
{
    readonly IMessageDispatcher _messageDispatcher;

    public MainHUDLegendMenuViewModel([Inject(Id = "MAIN")] IUnit unit, IMessageDispatcher messageDispatcher)
    {
        Unit = unit;
        _messageDispatcher = messageDispatcher;
    }

    public IUnit Unit { get; private set; }
    public InventoryStorage InventoryStorage { get { return Unit.InventoryStorage; } }

    public void SendMessage_RuneDiskEnchant(int skillNo)
    {
        var processType = SKILL_PROCESS_TYPE.LEARN;
        _messageDispatcher.SendMessage(Unit.Quid, STREAM_TYPE.REQ_SKILL_PROCESS, ref processType, ref skillNo);
    }
}
