/*
 * Connects the bottom HUD view model to game state while its frame is loaded. Clicking chat hides
 * the chat, exiting the chat view shows it again, and chat visibility also follows the inverse of
 * the main menu's visibility. Slot-cell releases are re-issued, and changes to one money type and
 * to the main unit's experience are sent on as deltas. Subscriptions are cleared on unload, so
 * each load starts fresh.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Protocol;

public class BottomHudMenuViewModelController : ViewController<IBottomHudMenuViewModelSetter>
{
    readonly CompositeDisposable _disposable = new CompositeDisposable();

    readonly MainHudMenuViewModel _mainHudMenuViewModel;
    readonly IUnit _unit;
    readonly IChatViewModel _chatViewModel;

    long _previousExp;

    public BottomHudMenuViewModelController(IBottomHudMenuViewModelSetter model,
        MainHudMenuViewModel mainHudMenuViewModel,
        [Inject(Id = "MAIN")] IUnit unit,
        IChatViewModel chatViewModel) : base(model)
    {
        _mainHudMenuViewModel = mainHudMenuViewModel;
        _unit = unit;
        _chatViewModel = chatViewModel;

        // Baseline for the first experience delta, taken when the object is constructed rather
        // than when the frame loads.
        _previousExp = _unit.ExpProperty.Value;
    }

    protected override void OnFrameLoaded()
    {
        Model.OnClickChat().Subscribe(_ => Model.VisibleChat.Value = false).AddTo(_disposable);

        // When the main menu is shown, the chat is hidden, and the reverse.
        _mainHudMenuViewModel.MenuVisible.Select(e => !e).SubscribeToProperty(Model.VisibleChat).AddTo(_disposable);

        Model.OnReleaseSlotCell.Subscribe(e =>
        {
            Model.WhenReleaseSlotCell.Execute(e);
        }).AddTo(_disposable);

        // ObserveReplace fires only when an existing key is overwritten, and only ARR_MIN passes
        // the filter. For example, 500 to 750 sends 250, and spending money sends a negative
        // value.
        _unit.InventoryStorage.ContMoney.ObserveReplace().Where(e => e.Key == MONEY_TYPE.ARR_MIN).Subscribe(e =>
        {
            Model.WhenGetMoney.Execute(e.NewValue - e.OldValue);
        }).AddTo(_disposable);

        // A UniRx ReactiveProperty emits its current value on subscribe, so the first delta is 0
        // unless experience changed after construction. For example, with a baseline of 100, a
        // change to 130 sends 30 and moves the baseline to 130.
        _unit.ExpProperty.Subscribe(e =>
        {
            Model.WhenGetExp.Execute(e - _previousExp);
            _previousExp = _unit.ExpProperty.Value;
        }).AddTo(_disposable);

        _chatViewModel.OnClickExit().Subscribe(_ => Model.VisibleChat.Value = true).AddTo(_disposable);
    }

    protected override void OnFrameUnloaded()
    {
        _disposable.Clear();
    }

    public override void Dispose()
    {
        base.Dispose();
        _disposable.Dispose();
    }
}
