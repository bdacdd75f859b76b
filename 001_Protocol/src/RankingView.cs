// The ranking list view; MainGameUIViewInstaller hands it the RankingViewModel.
public class RankingView : UxView<RankingViewModel>
{
}
