/*
 * Keeps the model visible only while the selected contents type is in its ContentsTypes.
 * SetVisible is called only when that changes. A model that is not a ViewModel gets no
 * subscription at all.
 */
using System.Linq;
using UniRx;

public class ContentsViewModelController<T> : ViewController<T> where T : class, IContentsViewModel
{
    public ContentsViewModelController(T model, ContentsSelectModel contentsSelectModel) : base(model)
    {
        var viewModel = model as ViewModel;
        if (viewModel == null) return;
        contentsSelectModel.Contents.Subscribe(contents =>
        {
            var visible = model.ContentsTypes.Contains(contents);
            if (visible != viewModel.IsVisible) viewModel.SetVisible(visible);
        }).AddTo(GetDisposable());
    }
}
