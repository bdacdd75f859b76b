/*
 * Lets readers observe the selected unit index, a long, without changing it.
 */
using UniRx;

public interface IDungeonPartyViewModel
{
    IReadOnlyReactiveProperty<long> SelectedUnitIndex { get; }
}
