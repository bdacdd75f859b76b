/*
 * A side menu: parent contents type, the menus to create, the current menu, and a click command.
 */
using UniRx;

public interface ISideMenuViewModel
{
    CONTENTS_TYPE ParentContentsType { get; }
    CreateMenuParams[] CreateMenuParams { get; }
    ReactiveProperty<CONTENTS_TYPE> CurrentMenuContentsType { get; }
    ReactiveCommand<CONTENTS_TYPE> OnClickMenu { get; }
}
