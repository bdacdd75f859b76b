/*
 * Binds the matter purchase popup's Info to NGUI labels and a currency icon, and forwards buy and
 * cancel collider clicks to the view model. Each display field and collider is optional and is
 * skipped when unassigned. Start relies on the view model and money list set by the Zenject inject
 * method.
 */
using UnityEngine;
using Zenject;
using UniRx;
using UniRx.Triggers;


public class MatterBuyPopupMessageBoxMono : MonoBehaviour
{
    public UILabel Title;
    public UILabel Context;
    public UISprite MoneySprite;
    public UILabel MoneyValue;
    public Collider2D BuyCollider;
    public Collider2D CancelCollider;

    private MatterBuyPopupMessageBoxViewModel _viewModel;
    private MoneyListViewModel _moneyListViewModel;

    [Inject]
    public void Inject(MatterBuyPopupMessageBoxViewModel viewModel, MoneyListViewModel moneyListViewModel)
    {
        _viewModel = viewModel;
        _moneyListViewModel = moneyListViewModel;
    }

    private void Start()
    {
        // Null values are filtered out, so clearing the Info leaves the last shown contents in
        // place.
        _viewModel.InfoRx
			.Where(info => info != null)
			.Subscribe(SetViewModel)
			.AddTo(gameObject);

        if (BuyCollider != null)
        {
            BuyCollider.OnClickAsObservable()
                       .Subscribe(_ => _viewModel.OnClickBuy())
                       .AddTo(gameObject);
        }

        if (CancelCollider != null)
        {
           CancelCollider.OnClickAsObservable()
               .Subscribe(_ => _viewModel.OnClickCancel())
               .AddTo(gameObject);
        }
    }

    private void SetViewModel(MatterBuyPopupMessageBoxViewModel.Info info)
    {
        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if(Title != null)
        {
            Title.text = info.Title;
        }

        if(Context != null)
        {
            Context.text = info.Context;
        }

		string spriteName = _moneyListViewModel.GetMoneyTypeIcon(info.MoneyType);

		// The icon changes only when the money type has a non-empty icon name; MakePixelPerfect
		// then resizes the sprite to its native size.
		if (MoneySprite != null && false == string.IsNullOrEmpty(spriteName))
        {
			MoneySprite.atlas = _moneyListViewModel.Atlas;
			MoneySprite.spriteName = spriteName;
            MoneySprite.MakePixelPerfect();
        }

        if(MoneyValue != null)
        {
            // Groups thousands, so 12000 shows as 12,000 under an English culture.
            MoneyValue.text = info.MoneyCount.ToString("N0");
        }
    }
}
