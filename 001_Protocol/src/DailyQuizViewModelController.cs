/*
 * Pairs DailyQuizViewModel with the contents selection model through the base controller, adding
 * nothing.
 */
using Zenject;

public class DailyQuizViewModelController : ContentsViewModelController<DailyQuizViewModel>
{
    public DailyQuizViewModelController(DailyQuizViewModel model, ContentsSelectModel contentsSelectModel) : base(model, contentsSelectModel)
    {
    }
}
