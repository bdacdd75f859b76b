/*
 * Shows a slide-out list of where the selected book item comes from, driven by a toggle. Turning
 * the toggle on clones one template slot for each source the book model reports: towers, three
 * dungeon kinds, five shop types, recipes and quests. It fills each slot's label through the label
 * helper, then on the next frame lays out the table and slides the toggle widget to a target
 * worked out in screen space. Turning it off drops the live label subscriptions and plays the
 * slide in reverse, and the slots are destroyed when that tween ends or when the toggle comes on
 * again. DetailViewFactory builds the view by loading a prefab from a FrameSpawner's path and
 * instantiating it through the Zenject container under the spawner.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using Zenject;
using Protocol;

public class DetailView : MonoBehaviour
{
    [SerializeField] UIScrollView _scrollView;
    [SerializeField] UITable _scrollViewTable;
    [SerializeField] UIWidget _detailToggleWidget;
    [SerializeField] Transform _detailSlotTr;
    [SerializeField] UIToggle _detailToggle;
    /// <summary>
    /// Slots cloned by CreateDetails; OnFinishTween destroys them and empties the list, so it holds
    /// only the slots currently built.
    /// </summary>
    private readonly List<UIWidget> _instantiateDetails = new List<UIWidget>();
    /// <summary>
    /// Holds the subscription that rewrites the recipe label when a matter item's craft count
    /// changes; cleared on hide and before a new recipe slot subscribes.
    /// </summary>
    private readonly CompositeDisposable _disposeMatterCount = new CompositeDisposable();
    /// <summary>
    /// Holds the subscription that rewrites the quest label when a quest's done state changes;
    /// cleared on hide and before a new quest slot subscribes.
    /// </summary>
    private readonly CompositeDisposable _disposeQuestIsDone = new CompositeDisposable();

    public UIWidget DetailToggleWidget
    {
        get
        {
            return _detailToggleWidget;
        }
    }
    /// <summary>
    /// Fires with the tween duration each time the widget slides out or back, so listeners can time
    /// their own animations to it.
    /// </summary>
    public ReactiveCommand<float> OnPlayTween { get; } = new ReactiveCommand<float>();

    private BookModel _bookModel;
    private IBookLabelHelper _labelHelper;

    /// <summary>
    /// Zenject method injection; runs when the container instantiates the prefab, as
    /// DetailViewFactory does.
    /// </summary>
    [Inject]
    void Inject(BookModel bookModel, IBookLabelHelper labelHelper)
    {
        this._bookModel = bookModel;
        this._labelHelper = labelHelper;
    }

    private int _itemNo;
    /// <summary>
    /// Stores the item whose details the next toggle-on builds, and forces the toggle off so a list
    /// shown for the previous item is hidden.
    /// </summary>
    public void OnSelectedItem(int itemNo)
    {
        _itemNo = itemNo;
        _detailToggle.value = false;
    }

    private void Start()
    {
        // AddTo(transform) ends this subscription when the GameObject is destroyed.
        this._detailToggle
            .OnChangeAsObservable()
            .Subscribe(this.SetActiveDetail)
            .AddTo(this.transform);
    }

    private void SetActiveDetail(bool isActive)
    {
        // A negative item number is rejected with an error and the view is left as it is.
        if(_itemNo < 0)
        {
            Debug.LogError("_itemNo Not Set");
            return;
        }

        if (isActive)
        {
            // A slide-out still running ends here: its slots go now, and its finish no longer
            // destroys the new ones.
            OnFinishTween();
            CreateDetails(_itemNo);
            // Cancels a reposition still pending from an earlier toggle-on, so only one runs, for
            // the newest set of slots.
            DisposeNextFrame();
            // Layout and the slide wait until the next frame, after the slots added above; the
            // handle is kept so DisposeNextFrame can cancel it.
            _disposeNextFrame = Observable.NextFrame()
                .Subscribe(_ => TableReposition());
            return;
        }
        // Label updates stop at once, while the slots stay on screen until the reverse slide ends.
        _disposeMatterCount.Clear();
        _disposeQuestIsDone.Clear();
        var tween = this._detailToggleWidget.GetComponent<TweenPosition>();
        // The reverse slide runs from the current target back to zero; OnFinishTween is registered
        // to destroy the slots at its end.
        tween.from = Vector3.zero;
        tween.PlayReverse();
        tween.SetOnFinished(this.OnFinishTween);
        this.OnPlayTween.Execute(tween.duration);
    }

    /// <summary>
    /// Pending next-frame reposition, or null when none is waiting.
    /// </summary>
    System.IDisposable _disposeNextFrame;
    void DisposeNextFrame()
    {
        if (_disposeNextFrame != null)
        {
            _disposeNextFrame.Dispose();
            _disposeNextFrame = null;
        }
    }

    /// <summary>
    /// Lays out the table, returns the scroll view to its start, then slides the toggle widget from
    /// zero to the target given by CalcTweenTo.
    /// </summary>
    private void TableReposition()
    {
        _scrollViewTable.Reposition();
        _scrollView.ResetPosition();

        var tween = _detailToggleWidget.GetComponent<TweenPosition>();
        tween.from = Vector3.zero;
        tween.to = CalcTweenTo();
        tween.PlayForward();
        OnPlayTween.Execute(tween.duration);
    }

    /// <summary>
    /// Normally the target is straight down by the scroll content height plus 4, so content 250
    /// high gives (0, -254, 0). When that would leave too little room, the widget is instead moved
    /// to a screen height equal to its own height, converted into its local space.
    /// </summary>
    private Vector3 CalcTweenTo()
    {
        var widgetScreenPos = UICamera.currentCamera.WorldToScreenPoint(this._detailToggleWidget.transform.position);
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(this._scrollView.transform);
        if(this.IsScreenOut(widgetScreenPos.y, bounds.size.y))
        {
            var upScreenPos = new Vector3(widgetScreenPos.x, this._detailToggleWidget.height, widgetScreenPos.z);
            var upPos = UICamera.currentCamera.ScreenToWorldPoint(upScreenPos);
            return _detailToggleWidget.transform.InverseTransformPoint(upPos);
        }
        else
        {
            var pad = 4f;
            return new Vector3(0f, -(bounds.size.y + pad), 0f);
        }
    }
    
    /// <summary>
    /// Screen y grows upward, so subtracting the content height gives where the widget would land;
    /// e.g. y 300 and height 250 give 50, which counts as out when the widget is taller than 50.
    /// </summary>
    private bool IsScreenOut(float wigetScreenPosY, float boundHeight)
    {
        var top = wigetScreenPosY - boundHeight;
        return top < _detailToggleWidget.height;
    }

    private bool TryGetBookInfo(int itemNo, out ItemMenuBookInfo bookInfo)
    {
        return this._bookModel.TryGetBookInfo(itemNo, out bookInfo);
    }

    /// <summary>
    /// Slots are cloned in this fixed order and only for sources the item has; each Create method
    /// looks the item up again, and an item missing from the book model gets no slots.
    /// </summary>
    private void CreateDetails(int itemNo)
    {
        {
            if (this.CreateTowerDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateDailyDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreatePartyDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateScenarioDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateShopDetail(itemNo, SHOP_TYPE.FAIRY, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateShopDetail(itemNo, SHOP_TYPE.HONOR, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateShopDetail(itemNo, SHOP_TYPE.NORMAL, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateShopDetail(itemNo, SHOP_TYPE.POINT, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateShopDetail(itemNo, SHOP_TYPE.GACHA, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateRecipeDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
        {
            if (this.CreateQuestDetail(itemNo, out var slot))
            {
                this._instantiateDetails.Add(slot);
            }
        }
    }

    /// <summary>
    /// Returns true with a labelled slot when the item has at least one tower, else false and null;
    /// the dungeon, recipe and quest methods follow the same pattern for their own source.
    /// </summary>
    private bool CreateTowerDetail(int itemNo, out UIWidget detailSlot)
    {
        if(this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.GetTowers().Any())
            {
                this.CreateDetailSlot(out detailSlot,
                    out var label, out var _);
                label.text = this._labelHelper.MakeTowerLabel(bookInfo.GetTowers(), true);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    private bool CreateDailyDetail(int itemNo, out UIWidget detailSlot)
    {
        if (this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.GetDailyDungeons().Any())
            {
                this.CreateDetailSlot(out detailSlot,
                    out var label, out var _);
                label.text = this._labelHelper.MakeDailyDungeonsLabel(bookInfo.GetDailyDungeons(), true);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    private bool CreatePartyDetail(int itemNo, out UIWidget detailSlot)
    {
        if (this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.GetPartyDungeons().Any())
            {
                this.CreateDetailSlot(out detailSlot,
                    out var label, out var _);
                label.text = this._labelHelper.MakePartyDungeonsLabel(bookInfo.GetPartyDungeons(), true);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    private bool CreateScenarioDetail(int itemNo, out UIWidget detailSlot)
    {
        if (this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.GetScenarioDungeons().Any())
            {
                this.CreateDetailSlot(out detailSlot, 
                    out var label, out var _);
                label.text = this._labelHelper.MakeScenarioDungeonsLabel(bookInfo.GetScenarioDungeons(), true);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    /// <summary>
    /// Checked once per shop type, with a label built from the shop type alone rather than from a
    /// list.
    /// </summary>
    private bool CreateShopDetail(int itemNo, SHOP_TYPE shopType, out UIWidget detailSlot)
    {
        if (this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.HasShop(shopType))
            {
                this.CreateDetailSlot(out detailSlot,
                    out var label, out var _);
                label.text = this._labelHelper.ShopLabel(shopType);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    private bool CreateRecipeDetail(int itemNo, out UIWidget detailSlot)
    {
        if(this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if(bookInfo.GetRecipes().Any())
            {
                this.CreateDetailSlot(out detailSlot, 
                    out var label, out var _);
                label.text = _labelHelper.MakeRecipeLabel(bookInfo.GetRecipes(), true);
                // Only one recipe subscription is kept; the label is rebuilt from the full recipe
                // list whenever any matter count changes.
                this._disposeMatterCount.Clear();
                WhenChangeRecipeMatterCount(bookInfo.GetRecipes())
                  .Subscribe(_ => this.OnChangeMatterCount(bookInfo.GetRecipes(), label))
                  .AddTo(this._disposeMatterCount);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    /// <summary>
    /// Merges the craft-count streams of all recipes into one change signal. Publish().RefCount()
    /// shares a single subscription to the sources among subscribers and drops it when the last one
    /// leaves. With no recipes the result completes without a value.
    /// </summary>
    private static IObservable<Unit> WhenChangeRecipeMatterCount(
        ICollection<Recipe> recipes)
    {
        if(recipes.Any())
        {
            var observables = recipes
                .Select(ObservableMatterCount);
            var merged = Observable.Merge(observables);
            return merged.Publish().RefCount();
        }
        else
        {
            return Observable.Empty<Unit>();
        }
    }

    /// <summary>
    /// Signals when either of the recipe's two matter items changes its craft count; the count
    /// itself is dropped because the label is rebuilt from scratch.
    /// </summary>
    private static IObservable<Unit> ObservableMatterCount(Recipe recipe)
    {
        return Observable.Merge(
                recipe.FirstMatterItem.ObserveCraftCount,
                recipe.SecondMatterItem.ObserveCraftCount)
            .Select(_ => Unit.Default);
    }

    private void OnChangeMatterCount(ICollection<Recipe> recipes, UILabel label)
    {
        label.text = _labelHelper.MakeRecipeLabel(recipes, true);
    }

    /// <summary>
    /// Clones the template under the table and finds the clone's UIWidget and its children named
    /// Label and Button; returns true only when all three are found.
    /// </summary>
    private bool CreateDetailSlot(out UIWidget slot, out UILabel label, out UIButton button)
    {
        slot = null;
        var isAdd = NGUITools.AddChild(
                this._scrollViewTable.gameObject, 
                this._detailSlotTr.gameObject)
            .TryGetComponent<UIWidget>(out slot);

        label = null;
        var isGetLabel = slot.transform.LinkComponent<UILabel>("Label", ref label, false);

        button = null;
        var isGetButton = slot.transform.LinkComponent<UIButton>("Button", ref button, false);

        return isAdd && isGetLabel && isGetButton;
    }

    private bool CreateQuestDetail(int itemNo, out UIWidget detailSlot)
    {
        if (this.TryGetBookInfo(itemNo, out var bookInfo))
        {
            if (bookInfo.GetQuests().Any())
            {
                this.CreateDetailSlot(out detailSlot,
                    out var label, out var _);
                label.text = _labelHelper.MakeQuestLabel(bookInfo.GetQuests(), true);
                // Replaces any earlier quest subscription so only the label of the newest quest
                // slot is kept current.
                this._disposeQuestIsDone.Clear();
                WhenDoneQuest(bookInfo.GetQuests())
                  .Subscribe(_ => this.OnChangeQuestIsDone(bookInfo.GetQuests(), label))
                  .AddTo(this._disposeQuestIsDone);
                return true;
            }
        }
        detailSlot = null;
        return false;
    }

    /// <summary>
    /// Merges each quest's done state into one stream whose values only trigger a label rebuild,
    /// shared through RefCount like the recipe version.
    /// </summary>
    private static IObservable<bool> WhenDoneQuest(IEnumerable<ItemMenuBookInfo.QuestInfo> questInfos)
    {
        var observables = questInfos
            .Select(e => e.ObserveIsDone());
        var merged = Observable.Merge(observables);
        return merged.Select(e => e).Publish().RefCount();
    }

    private void OnChangeQuestIsDone(ICollection<ItemMenuBookInfo.QuestInfo> questInfos, UILabel label)
    {
        label.text = _labelHelper.MakeQuestLabel(questInfos, true);
    }

    /// <summary>
    /// Runs at the end of the reverse slide, or directly before a new list is built. Removing
    /// itself from the tween stops a later forward slide's finish from destroying freshly built
    /// slots.
    /// </summary>
    private void OnFinishTween()
    {
        _instantiateDetails.Each(e =>
        {
            UnityEngine.Object.Destroy(e.gameObject);
        });
        _instantiateDetails.Clear();
        var tween = this._detailToggleWidget.GetComponent<TweenPosition>();
        tween.RemoveOnFinished(new EventDelegate(this.OnFinishTween));
    }
    
    /// <summary>
    /// Disposes the composites rather than clearing them and cancels a pending reposition, so no
    /// callback reaches a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        this._bookModel = null;
        this._labelHelper = null;
        this.DisposeNextFrame();
        this._disposeMatterCount.Dispose();
        this._disposeQuestIsDone.Dispose();
    }

    /// <summary>
    /// Zenject factory type taking a FrameSpawner and producing a DetailView, matching the IFactory
    /// signature of DetailViewFactory.
    /// </summary>
    public class Factory : Factory<FrameSpawner, DetailView>
    {
    }
}

public class DetailViewFactory : IFactory<FrameSpawner, DetailView>
{
    private readonly DiContainer _container;
    private readonly Bundle.IService _service;
    public DetailViewFactory(DiContainer container, Bundle.IService service)
    {
        _container = container;
        _service = service;
    }

    /// <summary>
    /// Returns the DetailView on the new instance, or logs an error and returns null when the
    /// prefab can't be loaded or instantiated.
    /// </summary>
    public DetailView Create(FrameSpawner frameSpawner)
    {
        if(this.TryInstantiatePrefab(frameSpawner, out var result))
        {
            result.RemoveClonePostfixFromName();
            var detailView = result.GetComponent<DetailView>();
            return detailView;
        }
        Debug.LogError("Failed Create Detail");
        return null;
    }

    private bool TryInstantiatePrefab(FrameSpawner frameSpawner, out GameObject instantiated)
    {
        // Loads the prefab via the bundle service from FramePath, then has the container
        // instantiate it as a child of the spawner's transform so the view's injection runs.
        if(this._service.TryLoadAssetOrResource<GameObject>(frameSpawner.FramePath, out var prefab))
        {
            instantiated = this._container.InstantiatePrefab(prefab, frameSpawner.transform);
            return instantiated != default;
        }

        instantiated = default;
        return false;
    }
}
