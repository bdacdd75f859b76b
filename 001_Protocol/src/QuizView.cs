using UniRx;
using UnityEngine;

/// <summary>
/// The daily quiz screen: the entries used against the limit, the progress, the start button while
/// no question is shown (disabled once no entry is left), and the question with one answer button
/// per candidate. An answer goes to the server through its QuizButton; the server's notice brings
/// the counts and, after the wait, the next question.
/// </summary>
public class QuizView : UxView<DailyQuizViewModel>
{
    private const int _answerButtonCount = 4;
    private const string _answerButtonPathFormat = "Quiz/AnswerGrid/Answer_{0}";

    private readonly UxElement<UILabel> _enterCountLabel = new UxElement<UILabel>("EnterCountLabel");
    private readonly UxElement<UILabel> _progressLabel = new UxElement<UILabel>("ProgressLabel");
    private readonly UxElement<UILabel> _winExpLabel = new UxElement<UILabel>("WinExpLabel");
    private readonly UxElement<UILabel> _winGoldLabel = new UxElement<UILabel>("WinGoldLabel");
    private readonly UxElement<UILabel> _questionLabel = new UxElement<UILabel>("Quiz/QuestionLabel");
    private readonly UxElement<UIButton> _startButton = new UxElement<UIButton>("Button_Start");
    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");

    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Resolve<ContentsSelectModel>().SetContents(CONTENTS_TYPE.NONE));
        if (_enterCountLabel.Link(FrameTransform))
            Model.EnterCountString.Subscribe(e => _enterCountLabel.Value.text = e).AddTo(_disposableFrame);
        if (_progressLabel.Link(FrameTransform))
            Model.ProgressLabel.Subscribe(e => _progressLabel.Value.text = e).AddTo(_disposableFrame);
        // A right answer's rewards, named as reward labels are ("EXP x50", "Gold x100"): no item among them.
        if (_winExpLabel.Link(FrameTransform))
            Model.WinExp.Subscribe(e => _winExpLabel.Value.text = ScenarioDungeonDetailView.RewardText(e, null)).AddTo(_disposableFrame);
        if (_winGoldLabel.Link(FrameTransform))
            Model.WinGold.Subscribe(e => _winGoldLabel.Value.text = ScenarioDungeonDetailView.RewardText(new RewardData.Reward(Protocol.REWARD_TYPE.GOLD, 0, e), null)).AddTo(_disposableFrame);
        if (_startButton.Link(FrameTransform))
        {
            EventDelegate.Set(_startButton.Value.onClick, Model.SendQuizStart);
            Model.CanStart.Subscribe(e => _startButton.Value.isEnabled = e).AddTo(_disposableFrame);
        }

        _questionLabel.Link(FrameTransform);
        // The candidates change after the question and its answer index, from the same quiz element.
        Model.AnswerList.Subscribe(_ => ShowQuestion(Model.QuestionLocalIdx.Value)).AddTo(_disposableFrame);
    }

    /// <summary>
    /// Question 0 is none: the start button shows instead. Each answer button takes its candidate's
    /// text and whether it is the table's answer; buttons past the candidates are hidden.
    /// </summary>
    private void ShowQuestion(int questionLocalIdx)
    {
        if (_startButton.Value != null)
            _startButton.Value.gameObject.SetActive(questionLocalIdx == 0);
        if (_questionLabel.Value != null)
            _questionLabel.Value.text = questionLocalIdx == 0 ? string.Empty : Localization.Get(questionLocalIdx.ToString());

        var candidates = Model.AnswerList.Value;
        for (var i = 0; i < _answerButtonCount; i++)
        {
            QuizButton button = null;
            if (!FrameTransform.LinkComponent(string.Format(_answerButtonPathFormat, i + 1), ref button))
                continue;
            var active = questionLocalIdx != 0 && candidates != null && i < candidates.Count;
            button.gameObject.SetActive(active);
            if (!active)
                continue;
            button.Model = Model;
            button.IsCorrect = candidates[i] == Model.AnswerIndex;
            button.SetInfos(i, candidates[i]);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
    }
}
