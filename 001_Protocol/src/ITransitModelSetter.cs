/*
 * The ReactiveCommand that signals clearing the selected quest ID.
 */
using UniRx;

public interface ITransitModelSetter
{
    ReactiveCommand ClearSelectQuestID();
}
