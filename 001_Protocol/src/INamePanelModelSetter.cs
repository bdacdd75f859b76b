/*
 * Commands matching INamePanelModel's streams, one carrying a text and one a Unit.
 */
using UniRx;

public interface INamePanelModelSetter
{
    IReactiveCommand<string> ActiveChat { get; }
    IReactiveCommand<Unit> InactiveChat { get; }
}
