/*
 * Popup view for the matter purchase view model, creating children through Zenject.
 */
using Zenject;

public class MatterBuyPopupMessageBoxView : UxView<MatterBuyPopupMessageBoxViewModel>
{
    protected override void InitDependencies()
    {
        base.InitDependencies();
        Instantiator = ZenjectInstantiator;
    }
}
