/*
 * Connects an ItemInfoViewModel to outside events. It hides the info when the selected contents
 * become NONE, closes on the close command, and forwards the current or compared item index to
 * BoardViewModel. Every subscription goes into one CompositeDisposable, which Dispose releases.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;

public class ItemInfoViewModelController : IDisposable
{
    private readonly ItemInfoViewModel _model;
    private readonly BoardViewModel _boardViewModel;
    private readonly CompositeDisposable _disposable = new CompositeDisposable();

    public ItemInfoViewModelController(ItemInfoViewModel model, BoardViewModel boardViewModel, ContentsSelectModel contentsSelectModel)
    {
        _model = model;
        _boardViewModel = boardViewModel;

        // Every NONE emission triggers a full HideItemInfo, which includes a reset.
        contentsSelectModel.Contents
            .Where(e => e == CONTENTS_TYPE.NONE)
            .Subscribe(_ => model.HideItemInfo())
            .AddTo(_disposable);
        Model.OnClickButtonClose
            .Subscribe(_ => OnClickButtonClose())
            .AddTo(_disposable);
        Model.OnClickButtonBoard
            .Subscribe(_ => ShowBoard())
            .AddTo(_disposable);
        Model.OnClickButtonBoardCompare
            .Subscribe(_ => ShowBoardCompare())
            .AddTo(_disposable);
    }

    public ItemInfoViewModel Model
    {
        get { return _model; }
    }

    /// <summary>
    /// An index of 0 means no item, so the board is not opened.
    /// </summary>
    private void ShowBoard()
    {
        if (Model.ItemIndex.Value == 0)
            return;

        _boardViewModel.OnIndex(Model.ItemIndex.Value);
    }

    private void ShowBoardCompare()
    {
        if (Model.CompareItemIndex.Value == 0)
            return;

        _boardViewModel.OnIndex(Model.CompareItemIndex.Value);
    }

    public void Dispose()
    {
        _disposable.Dispose();
    }

    /// <summary>
    /// Only hides the view. Unlike HideItemInfo, it keeps the data and does not raise
    /// WhenHideItemInfo.
    /// </summary>
    public void OnClickButtonClose()
    {
        Model.SetVisible(false);
    }
}
