/*
 * Exposes the daily quiz to the UI as reactive properties built from the quiz model, the daily
 * quiz definition table, the enter-count model and the main cool-time model. Progress labels and
 * rates are recomputed whenever the current, correct or total counts change. The reward and
 * question properties are recomputed whenever the current quiz element changes, by looking its
 * number up in the definition table. Enter-count and cool-time entries for one group code feed
 * CanEnter, the count label and a private start time. A one-second timer turns these into
 * countdowns, and CanStart needs both free entries and a zero start countdown.
 */
using Model;
using Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using UniRx;
using UnityEngine;
using Zenject;

public class DailyQuizViewModel : ViewModel, IDisposable, IContentsViewModel
{
    #region Const
    /// <summary>
    /// Key for the enter-count definition lookup and for both the cool-time and enter-count
    /// dictionaries.
    /// </summary>
    public const int _daily_Quiz_ColltimeGroup = 1000000000; //코드로 강제...
    /// <summary>
    /// Used for the progress label as correct/current and for the enter-count label as used/limit.
    /// </summary>
    public const string _enterCountStringFormat = "{0}/{1}";
    #endregion

    #region Data
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// True whenever the model's valid time is anything but DateTime.MinValue; decides which
    /// countdown Tick updates.
    /// </summary>
    private readonly ReactiveProperty<bool> _isOpen;
    /// <summary>
    /// Time left until the quiz can start, updated by Tick only while closed, so it keeps its last
    /// value once open.
    /// </summary>
    private readonly ReactiveProperty<TimeSpan> _remainStartTime = new ReactiveProperty<TimeSpan>();
    /// <summary>
    /// Time left until the model's valid time, updated by Tick only while open.
    /// </summary>
    private readonly ReactiveProperty<TimeSpan> _remainTime = new ReactiveProperty<TimeSpan>();
    #endregion

    #region ViewMember

    public IReactiveProperty<bool> IsOpen { get { return _isOpen; } }
    public IReactiveProperty<TimeSpan> RemainStartTime { get {return _remainStartTime;}}
    public IReactiveProperty<TimeSpan> RemainTime{ get {return _remainTime;}}
    IReadOnlyReactiveProperty<byte> TotalCount => _quizInfoModel.QuizCount_Total;
    public IReadOnlyReactiveProperty<byte> CurrentCount => _quizInfoModel.QuizCount_Curr;
    IReadOnlyReactiveProperty<byte> CorrectCount => _quizInfoModel.CorrectAnswerCount;
    /// <summary>
    /// Reads "correct/current (total)": 3 correct of 5 answered with 10 in total gives "3/5 (10)".
    /// </summary>
    private readonly ReadOnlyReactiveProperty<string> _progressLabel;
    public IReadOnlyReactiveProperty<string> ProgressLabel { get { return _progressLabel; } }

    /// <summary>
    /// Current count over total, clamped to 0..1: 5 of 10 gives 0.5, and a total of 0 gives 0.
    /// </summary>
    private readonly ReadOnlyReactiveProperty<float> _progressRate;
    public IReadOnlyReactiveProperty<float> ProgressRate { get { return _progressRate; } }

    /// <summary>
    /// Same ratio for correct answers: 3 correct of 10 total gives 0.3.
    /// </summary>
    private readonly ReadOnlyReactiveProperty<float> _correctProgressRate;

    public IReadOnlyReactiveProperty<float> CorrectProgressRate
    {
        get { return _correctProgressRate; }
    }

    private readonly ReadOnlyReactiveProperty<RewardData.Reward> _winExp;
    public IReadOnlyReactiveProperty<RewardData.Reward> WinExp { get { return _winExp; } }
    
    private readonly ReadOnlyReactiveProperty<long> _winGold;
    public IReadOnlyReactiveProperty<long> WinGold { get { return _winGold; } }
    
    private readonly ReadOnlyReactiveProperty<RewardData.Reward> _loseExp;
    public IReadOnlyReactiveProperty<RewardData.Reward> LoseExp { get { return _loseExp; } }
    
    private readonly ReadOnlyReactiveProperty<long> _loseGold;
    public IReadOnlyReactiveProperty<long> LoseGold { get { return _loseGold; } }
    

    /// <summary>
    /// Setting any result clears WaitingPacket; the value itself is not stored.
    /// </summary>
    public UNIT_TRAN_RESULT UnitTranResult { set {_waitingPacket.Value = false; } }
    /// <summary>
    /// Written only inside the QuestionLocalIdx projection, so it follows the latest quiz element.
    /// </summary>
    public int AnswerIndex { get; private set; }
    
    private readonly ReadOnlyReactiveProperty<int> _questionLocalIdx;
    public IReadOnlyReactiveProperty<int> QuestionLocalIdx { get { return _questionLocalIdx; } }

    /// <summary>
    /// Holds the same list instance the current element carries, not a copy.
    /// </summary>
    private readonly ReadOnlyReactiveProperty<List<int>> _answerList;
    public IReadOnlyReactiveProperty<List<int>> AnswerList { get {return _answerList;}}

    /// <summary>
    /// Raised by SendQuizStart and SendAnswer, lowered by a quiz info update or by setting
    /// UnitTranResult.
    /// </summary>
    private readonly ReactiveProperty<bool> _waitingPacket = new ReactiveProperty<bool>();
    public IReadOnlyReactiveProperty<bool> WaitingPacket { get { return _waitingPacket; } }
    
    private readonly ReactiveProperty<bool> _canEnter = new ReactiveProperty<bool>();
    public IReadOnlyReactiveProperty<bool> CanEnter {get{return _canEnter; }}
    
    private readonly ReactiveProperty<string> _entercountString = new ReactiveProperty<string>();
    public IReadOnlyReactiveProperty<string> EnterCountString{get{return _entercountString;}}

    /// <summary>
    /// Shared by both progress-label stages; each clears it before formatting, so one stage's text
    /// never leaks into the other's.
    /// </summary>
    readonly StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// Starts false and is true only while entries remain and the start countdown is zero.
    /// </summary>
    public IReadOnlyReactiveProperty<bool> CanStart;

    #endregion

    public CONTENTS_TYPE[] ContentsTypes => _contentsTypes;
    #region Model
    private readonly QuizInfoModel _quizInfoModel;
    private readonly IMessageDispatcher _messageDispatcher;
    private readonly DefEnterCount.Data _enterCountData;
    #endregion
    
    #region PrivateMember

    IDisposable _timerDisposable;

    private readonly CONTENTS_TYPE[] _contentsTypes = new[]
    {
        CONTENTS_TYPE.QUIZ_DAILY
    };
    /// <summary>
    /// Set from cool-time events; before any event it stays DateTime.MinValue, which Tick clamps to
    /// a zero start countdown.
    /// </summary>
    private DateTime _startTime;
    #endregion

    public DailyQuizViewModel(
        QuizInfoModel quizInfoModel, 
        DefQuizDaily defQuizDaily, 
        DefEnterCount defEnterCount,
        [Inject(Id = "MAIN")] CoolTimeModel coolTimeModel,
        EnterCountModel enterCountModel,
        IMessageDispatcher messageDispatcher)
    {
        _quizInfoModel = quizInfoModel;
        // A missing entry is logged at STOP level and the field stays null.
        _enterCountData = defEnterCount.FindDataEnterCount(_daily_Quiz_ColltimeGroup);
        if (_enterCountData == null)
        {
            Log.F(ErrorLevel.STOP, "there is not enter count data. groupCode : {0}", _daily_Quiz_ColltimeGroup);
        }
        
        _isOpen = quizInfoModel.ValidTime.Select(e => e != DateTime.MinValue).ToReactiveProperty().AddTo(_disposables);
        
        // Stage one formats correct/current, stage two appends the total in parentheses, so a
        // change in any of the three counts rebuilds the label.
        _progressLabel = CurrentCount
            .CombineLatest(CorrectCount, (cur, cor) =>
            {
                _sb.Remove(0, _sb.Length);
                _sb.AppendFormat(_enterCountStringFormat, cor, cur);
                return _sb.ToString();
            })
            .CombineLatest(TotalCount, (preString, total) =>
            {
                _sb.Remove(0, _sb.Length);
                _sb.AppendFormat("{0} ({1})", preString, TotalCount.Value);
                return _sb.ToString();
            }).ToReadOnlyReactiveProperty().AddTo(_disposables);

        _progressRate = CurrentCount
            .CombineLatest(TotalCount, (cur, total) =>
            {
                // A zero total returns 0 instead of dividing by zero.
                if (total == 0) 
                {
                    return 0;
                }
                return Mathf.Clamp01((float) cur / total);
            })
            .ToReadOnlyReactiveProperty().AddTo(_disposables);

        _correctProgressRate = CorrectCount
            .CombineLatest(TotalCount, (cur, total) =>
            {
                if (total == 0)
                {
                    return 0;
                }
                return Mathf.Clamp01((float) cur / total);
            })
            .ToReadOnlyReactiveProperty().AddTo(_disposables);

        // Each reward property looks up the current quiz number and falls back to a zero EXP
        // reward or 0 gold when the number is not in the table.
        _winExp = quizInfoModel.CurrQuizElem.Select(e =>
            {
                return defQuizDaily.TryGetValue(e.iQuizNo, out var data) ? data.WinExp : new RewardData.Reward(REWARD_TYPE.EXP, 0, 0);
            })
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
        _winGold = quizInfoModel.CurrQuizElem.Select(e => defQuizDaily.TryGetValue(e.iQuizNo, out var data) ? data.WinGold : 0)
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
        
        _loseExp = quizInfoModel.CurrQuizElem.Select(e =>
            {
                return defQuizDaily.TryGetValue(e.iQuizNo, out var data) ? data.LoseExp : new RewardData.Reward(REWARD_TYPE.EXP, 0,0);
            })
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
        
        _loseGold = quizInfoModel.CurrQuizElem.Select(e => defQuizDaily.TryGetValue(e.iQuizNo, out var data) ? data.LoseGold : 0)
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
    
        // Returns the question's localization ID and records its answer ID in AnswerIndex in the
        // same step; an unknown quiz number sets both to 0.
        _questionLocalIdx = quizInfoModel.CurrQuizElem.Select(e =>
            {
                if (defQuizDaily.TryGetValue(e.iQuizNo, out var data))
                {
                    AnswerIndex = data.Quiz_Answer_ID;
                    return data.Quiz_Local_ID;
                }
                AnswerIndex = 0;
                return 0;
            })
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
        
        _answerList = quizInfoModel.CurrQuizElem.Select(e => e._kContAnswerCandidate)
            .ToReadOnlyReactiveProperty().AddTo(_disposables);
        
        // Any quiz info update ends the wait started by either send method.
        quizInfoModel.WhenSetQuizInfo.Subscribe(_ =>
        {
            _waitingPacket.Value = false;
        }).AddTo(_disposables);

        // Both subscriptions run before CanStart is built, so CanEnter already holds its first
        // value when the combination starts.
        SubscribeEnterCountModel(enterCountModel);
        SubscribeCoolTimeModel(coolTimeModel);

        CanStart = CanEnter.CombineLatest(_remainStartTime,
            (canEnter, remainTime) => canEnter && remainTime <= TimeSpan.Zero
        ).ToReadOnlyReactiveProperty(false).AddTo(_disposables);

        _messageDispatcher = messageDispatcher;
    }

    /// <summary>
    /// Sends the current question count and the chosen candidate index, narrowed to a byte so
    /// values above 255 wrap, as an ANSWER request, then marks a reply as pending.
    /// </summary>
    public void SendAnswer(int index)
    {
        QUIZ_PROCESS_TYPE processType = QUIZ_PROCESS_TYPE.ANSWER;
        QuizAnswer_Req_ packet = new QuizAnswer_Req_(CurrentCount.Value, (byte)index);
        _messageDispatcher.SendMessage<QUIZ_PROCESS_TYPE, QuizAnswer_Req_>(default, STREAM_TYPE.REQ_QUIZ_PROCESS, ref processType, ref packet);
        _waitingPacket.Value = true;
    }

    /// <summary>
    /// Sends a START request with no body, then marks a reply as pending.
    /// </summary>
    public void SendQuizStart()
    {
        QUIZ_PROCESS_TYPE processType = QUIZ_PROCESS_TYPE.START;
        _messageDispatcher.SendMessage<QUIZ_PROCESS_TYPE>(default, STREAM_TYPE.REQ_QUIZ_PROCESS, ref processType, false);
        _waitingPacket.Value = true;
    }

    /// <summary>
    /// Adding or replacing the group's entry moves the start time RemainSec ahead of now, converted
    /// as milliseconds; removing it makes the quiz startable at once.
    /// </summary>
    void SubscribeCoolTimeModel(CoolTimeModel coolTimeModel)
    {
        coolTimeModel.CoolTimeDic.ObserveAdd().Where(e => e.Key == _daily_Quiz_ColltimeGroup ).Subscribe(e =>  // 여닫는 쿨타임
        {
            _startTime = DateTime.Now + TimeSpan.FromMilliseconds(e.Value.RemainSec);
        }).AddTo(_disposables);
     
        coolTimeModel.CoolTimeDic.ObserveRemove().Where(e => e.Key == _daily_Quiz_ColltimeGroup).Subscribe(e =>  // 열려있는 상태
        {
            _startTime = DateTime.Now;
        }).AddTo(_disposables);
        
        coolTimeModel.CoolTimeDic.ObserveReplace().Where(e => e.Key == _daily_Quiz_ColltimeGroup ).Subscribe(e =>  // 여닫는 쿨타임
        {
            _startTime = DateTime.Now + TimeSpan.FromMilliseconds(e.NewValue.RemainSec);
        }).AddTo(_disposables);
        
    }

    /// <summary>
    /// Seeds CanEnter and the count label from the group's current entry, or treats a missing entry
    /// as allowed with zero uses, then follows add, replace and remove events.
    /// </summary>
    void SubscribeEnterCountModel(EnterCountModel enterCountModel)
    {
        if (enterCountModel.EnterCountDic.TryGetValue(_daily_Quiz_ColltimeGroup, out int count))
        {
            _canEnter.Value = CheckCanEnter(count);
            _entercountString.Value = MakeEnterCountString(count);
        }
        else
        {
            _canEnter.Value = true;
            _entercountString.Value = MakeEnterCountString(0);
        }

        enterCountModel.EnterCountDic.ObserveAdd().Where(e => e.Key == _daily_Quiz_ColltimeGroup).Subscribe(e =>
        {
            _entercountString.Value = MakeEnterCountString(e.Value);
            _canEnter.Value = CheckCanEnter(e.Value);
        }).AddTo(_disposables);
            
        // A removed entry counts as zero uses.
        enterCountModel.EnterCountDic.ObserveRemove().Where(e => e.Key == _daily_Quiz_ColltimeGroup).Subscribe(e =>
        { 
            _entercountString.Value = MakeEnterCountString(0);
            _canEnter.Value = CheckCanEnter(0);
        }).AddTo(_disposables);
            
        enterCountModel.EnterCountDic.ObserveReplace().Where(e => e.Key == _daily_Quiz_ColltimeGroup).Subscribe(e =>
        {
            _entercountString.Value = MakeEnterCountString(e.NewValue);
            _canEnter.Value = CheckCanEnter(e.NewValue);
        }).AddTo(_disposables);
    }

    /// <summary>
    /// Clamps the shown count to 0..limit: with a limit of 3, a count of 5 shows "3/3".
    /// </summary>
    string MakeEnterCountString(int curCount)
    {
        return StrBuilder.AppendFormatThis(_enterCountStringFormat, Mathf.Clamp(curCount, 0, _enterCountData.EnterCount), _enterCountData.EnterCount);
    }

    /// <summary>
    /// True while uses remain: with a limit of 3, a count of 2 gives 1 &gt; 0 and allows entry,
    /// while a count of 3 blocks it.
    /// </summary>
    bool CheckCanEnter(int curCount)
    {
        return _enterCountData.EnterCount - curCount > 0;
    }
    
    /// <summary>
    /// Disposes any earlier timer so a reload does not leave two running, then ticks once at once
    /// so the countdowns are current before the first interval.
    /// </summary>
    protected override void OnFrameLoaded()
    {
        if (_timerDisposable != null)
        {
            _timerDisposable.Dispose();
        }
        Tick();
        _timerDisposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe( (_____) => { Tick();});
    }

    /// <summary>
    /// Stops the countdown timer; both countdowns keep their last values.
    /// </summary>
    protected override void OnFrameUnloaded()
    {
        if (_timerDisposable != null)
        {
            _timerDisposable.Dispose();
        }
    }

    /// <summary>
    /// Disposes every subscription added to _disposables; Clear leaves the container usable
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        _disposables.Clear();
    }

    /// <summary>
    /// Updates one countdown per tick, chosen by IsOpen, and clamps negative differences to zero: a
    /// ValidTime 90 seconds ahead gives RemainTime 00:01:30.
    /// </summary>
    void Tick()
    {
        DateTime now = DateTime.Now;
        if (IsOpen.Value)
        {
            TimeSpan sub = _quizInfoModel.ValidTime.Value - now;
            if (sub < TimeSpan.Zero) sub = TimeSpan.Zero;
            _remainTime.Value = sub;
        }
        else
        {
            TimeSpan sub = _startTime - now;
            if (sub < TimeSpan.Zero) sub = TimeSpan.Zero;
            _remainStartTime.Value = sub;
        }
    }
}
