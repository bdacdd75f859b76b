using System.Collections.Generic;
using Protocol;
using UniRx;
using Zenject;

/// <summary>
/// For each showing of the material purchase popup: buy sends one shop purchase of the missing
/// count and closes it, cancel closes it.
/// </summary>
public class MatterBuyPopupMessageBoxController : ViewController<MatterBuyPopupMessageBoxViewModel>
{
    readonly CompositeDisposable _showing = new CompositeDisposable();

    public MatterBuyPopupMessageBoxController(MatterBuyPopupMessageBoxViewModel model, [Inject(Id = "MAIN")] IUnit mainUnit, IMessageDispatcher messageDispatcher) : base(model)
    {
        model.Visible.Subscribe(e =>
        {
            _showing.Clear();
            if (!e.Visible)
                return;
            model.WhenBuy().Subscribe(info =>
            {
                var param = new Dictionary<int, int> { { info.Index, info.BuyCount } };
                var msg = SHOP_PROCESS_TYPE.BUY;
                messageDispatcher.SendMessage(mainUnit.Quid, STREAM_TYPE.REQ_SHOP_PROCESS, ref msg, ref param);
                model.SetVisible(false);
            }).AddTo(_showing);
            model.WhenCancel().Subscribe(_ => model.SetVisible(false)).AddTo(_showing);
        }).AddTo(GetDisposable());
    }

    public override void Dispose()
    {
        base.Dispose();
        _showing.Dispose();
    }
}
