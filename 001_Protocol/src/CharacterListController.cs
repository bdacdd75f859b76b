using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

/// <summary>
/// The character list screen's part: shows the account's slots, selects, creates, enters and
/// deletes characters through AccountController, plays the intro after a create and enters the
/// new character at its end, and takes the scene flow's "tomaintitle" trigger back to the title.
/// </summary>
public class CharacterListController : ITickable, IDisposable
{
    private const string ToMainTitleTrigger = "tomaintitle";

    private readonly CharacterListViewModel _viewModel;
    private readonly AccountController _accountController;
    private readonly Model.Account _account;
    private readonly IIntroMovieViewModel _introMovieViewModel;
    private readonly MainTitleModel _mainTitleModel;
    private readonly Zenject.Lazy<UnitySceneManager> _sceneManager;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public CharacterListController(
        CharacterListViewModel viewModel,
        AccountController accountController,
        Model.Account account,
        IIntroMovieViewModel introMovieViewModel,
        MainTitleModel mainTitleModel,
        Zenject.Lazy<UnitySceneManager> sceneManager,
        TableLoader tableLoader)
    {
        _viewModel = viewModel;
        _accountController = accountController;
        _account = account;
        _introMovieViewModel = introMovieViewModel;
        _mainTitleModel = mainTitleModel;
        _sceneManager = sceneManager;

        tableLoader.ObserveGetTables()
            .Subscribe(c => _viewModel.Classes.Value = c.Resolve<DefClassTable.Pc>().Values.ToDictionary(e => e.Index, e => Localization.Get(e.NameId)))
            .AddTo(_disposables);

        _viewModel.OnClickSlot.Subscribe(slot =>
        {
            _accountController.PrevSelectedSlot = _account.SelectedSlot;
            _accountController.SelectedSlot = slot;
        }).AddTo(_disposables);

        // The class is that of the new character made in the selected empty slot.
        _viewModel.OnClickClass
            .Where(_ => _account.SelectedSlotModel != null)
            .Subscribe(classNo => _account.SelectedSlotModel.ClassNo = classNo)
            .AddTo(_disposables);

        // AccountController enters the slot's character, or creates one with the name in an empty slot.
        _viewModel.OnClickStart
            .Where(_ => _account.SelectedSlotModel != null)
            .Subscribe(name =>
            {
                _accountController.NewCharName = name;
                _accountController.EnterToMap();
            }).AddTo(_disposables);

        _viewModel.OnClickDelete.Subscribe(_ => _accountController.DeleteCharacter()).AddTo(_disposables);

        _account.WhenCharacterCreateSucess().Subscribe(_ =>
        {
            _viewModel.SetVisible(false);
            _introMovieViewModel.SetVisible(true);
        }).AddTo(_disposables);

        _introMovieViewModel.WhenEnd.Subscribe(_ =>
        {
            _introMovieViewModel.SetVisible(false);
            _accountController.EndIntro();
        }).AddTo(_disposables);

        Refresh();
    }

    public void Tick()
    {
        if (_sceneManager.Value.GetTrigger(ToMainTitleTrigger))
        {
            _sceneManager.Value.ResetTrigger(ToMainTitleTrigger);
            _viewModel.SetVisible(false);
            _introMovieViewModel.SetVisible(false);
            _mainTitleModel.Visible.Value = true;
        }

        if (_viewModel.IsVisible)
        {
            Refresh();
        }
    }

    // The slots change with the lobby's replies (list, create, delete), so they are read again
    // each frame while the screen shows.
    private void Refresh()
    {
        var slots = _account.CharacterSlotModel.OrderBy(e => e.Key).Select(e => SlotText(e.Value)).ToList();
        if (false == slots.SequenceEqual(_viewModel.Slots.Value))
        {
            _viewModel.Slots.Value = slots;
        }

        var selected = _account.SelectedSlotModel;
        _viewModel.Selected.Value = selected == null ? string.Empty
            : selected.QUID > 3 ? SlotText(selected)
            : _viewModel.Classes.Value.TryGetValue(selected.ClassNo, out var className) ? className : string.Empty;
    }

    private static string SlotText(Model.Account.CharacterSimpleModel slot)
    {
        return string.IsNullOrEmpty(slot.Name) ? string.Empty : slot.Name + " Lv." + slot.Level;
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
