/*
 * Holds the card rows and the reactive state that the possession view binds to. The view reads
 * Datas, writes SelectCardIndex, IsShowOnlyOwn and the menu, and executes or subscribes to the
 * commands. WhenRefreshDatas and WhenRefreshSelectInfo make the view redraw its grid and detail
 * panel.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public partial class MainHUDChronicleCardPossessionViewModel
{
    /// <summary>
    /// One row per card. Index is the value stored in SelectCardIndex, and Count is a raw number
    /// that the view formats.
    /// </summary>
    public class CDatas
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string AtlasPath { get; set; }
        public string SpriteName { get; set; }
        public string Category { get; set; }
        public string GradeSpriteName { get; set; }
        public string IconBgSpriteName { get; set; }
        public string Explain { get; set; }
        public int Count { get; set; }
        public int ClassNo { get; set; }
        public bool IsSelected { get; set; }
    }
}

public partial class MainHUDChronicleCardPossessionViewModel : ViewModel, IContentsViewModel
{
    #region Contents
    /// <summary>
    /// Declares the single contents type this view model belongs to.
    /// </summary>
    private readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.SOUL_INVEN };
    public CONTENTS_TYPE[] ContentsTypes => _contentsTypes;
    #endregion
    public Protocol.CARD_CATEGORY CardCategoryType { get; set; }

    #region CDatas

    /// <summary>
    /// The list instance never changes, so the view's reference stays valid while the rows are
    /// replaced.
    /// </summary>
    public List<CDatas> Datas => _datas;
    private readonly List<CDatas> _datas = new List<CDatas>();

    #endregion

    #region ReactiveProperty

    /// <summary>
    /// The menu is writable only through SetMenu and is exposed outside as a read-only observable.
    /// </summary>
    private readonly ReactiveProperty<MainHUDChronicleCardPossessionView.CardCategoryMenu> _cardGradeMenu = new ReactiveProperty<MainHUDChronicleCardPossessionView.CardCategoryMenu>();

    public IObservable<MainHUDChronicleCardPossessionView.CardCategoryMenu> ObserveCardCategoryMenu()
    {
        return _cardGradeMenu;
    }

    private readonly ReactiveProperty<bool> _isShowOnlyOwn = new ReactiveProperty<bool>();
    public IReactiveProperty<bool> IsShowOnlyOwn => _isShowOnlyOwn;

    /// <summary>
    /// 0 stands for "no card selected" throughout the view.
    /// </summary>
    private readonly ReactiveProperty<int> _selectCardIndex = new ReactiveProperty<int>();
    public IReactiveProperty<int> SelectCardIndex => _selectCardIndex;

    private readonly ReactiveProperty<int> _selectCardClassNo = new ReactiveProperty<int>();
    public IReactiveProperty<int> SelectCardClassNo => _selectCardClassNo;

    private readonly ReactiveProperty<Texture> _selectTexture = new ReactiveProperty<Texture>();
    public IReactiveProperty<Texture> SelectTexture => _selectTexture;

    #endregion

    #region Command

    private readonly ReactiveCommand _whenChangeValueShowOwn = new ReactiveCommand();
    public IReactiveCommand<Unit> WhenChangeValueShowOwn => _whenChangeValueShowOwn;

    private readonly ReactiveCommand _whenRefreshDatas = new ReactiveCommand();
    public IReactiveCommand<Unit> WhenRefreshDatas => _whenRefreshDatas;

    private readonly ReactiveCommand _whenClickDecomposition = new ReactiveCommand();
    public IReactiveCommand<Unit> WhenClickDecomposition => _whenClickDecomposition;
    
    private readonly ReactiveCommand _whenRefreshSelectInfo = new ReactiveCommand();
    public IReactiveCommand<Unit> WhenRefreshSelectInfo => _whenRefreshSelectInfo;
    
    
    #endregion

    public void SetMenu(MainHUDChronicleCardPossessionView.CardCategoryMenu menu)
    {
        // A ReactiveProperty does not notify when the value is unchanged, so choosing the current
        // menu again raises nothing.
        _cardGradeMenu.Value = menu;
    }

    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }
}
