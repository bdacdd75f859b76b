using UniRx;
using Zenject;

/// <summary>
/// The action buttons, shown while the unit's stance allows them: the auto attack button turns the
/// main actor's auto attack on and off, and its label says which.
/// </summary>
public class ActionView : UxView<ActionViewModel>
{
    [Inject] MainActor _mainActor = null;

    protected override void OnFrameLoaded()
    {
        var autoAttack = _mainActor.AutoAttackModel;
        autoAttack.IsAutoAttack.Subscribe(e => FrameTransform.SetLabel("ButtonAuto/Label", Localization.Get(e ? "AUTO_ATTACK_ON" : "AUTO_ATTACK_OFF"))).AddTo(Frame);
        FrameTransform.LinkClick("ButtonAuto", () =>
        {
            autoAttack.IsAutoAttack.Value = !autoAttack.IsAutoAttack.Value;
            if (autoAttack.IsAutoAttack.Value) autoAttack.FirstAutoAttack();
        });
    }
}
