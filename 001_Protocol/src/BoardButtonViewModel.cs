/*
 * Holds the board button's selected contents type, NONE by default.
 */
using UniRx;

public class BoardButtonViewModel : ViewModel
{
    public ReactiveProperty<CONTENTS_TYPE> ContentsIndex { get; } = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);
}
