/*
 * An equipment item's level plus its count as a writable ReactiveProperty.
 */
using UniRx;

public interface IItemDataEquip
{
    byte ItemLv { get; }
    ReactiveProperty<int> ObservableItemCount { get; }
}
