/*
 * Holds the current quiz state taken from protocol data in reactive properties and exposes
 * read-only views of them. SetQuizInfo copies a QuizInfo_ into the properties and can raise
 * WhenSetQuizInfo. ChangeQuizInfo cancels any pending change and starts a coroutine. The coroutine
 * raises WhenSetQuizInfo first and, in most cases, waits two seconds before writing the new
 * values. It then writes them without raising the command again. Dispose releases the read-only
 * views.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using Protocol;
using Table;
using UniRx;
using UnityEngine;

public class QuizInfoModel : IDisposable
{
	/// <summary>
	/// Owns the read-only wrappers built in the constructor, which Dispose clears.
	/// </summary>
	private readonly CompositeDisposable _disposables = new CompositeDisposable();
#pragma warning disable CS0612
	[Obsolete("사라질 예정, 쿨타임 그룹에서 찾아야 함", true)]
	public readonly ReadOnlyReactiveProperty<DateTime> StartTime;
#pragma warning restore CS0612
	public readonly ReadOnlyReactiveProperty<DateTime> ValidTime;
	public readonly ReadOnlyReactiveProperty<byte> QuizCount_Total;
	public readonly ReadOnlyReactiveProperty<byte> QuizCount_Curr;
	public readonly ReadOnlyReactiveProperty<byte> CorrectAnswerCount;
	public readonly ReadOnlyReactiveProperty<Quiz_Elem_Impl_> CurrQuizElem;
#pragma warning disable CS0612
	[Obsolete("사라질 예정, 쿨타임 그룹에서 찾아야 함", true)]
	private readonly ReactiveProperty<DateTime> _startTime = new ReactiveProperty<DateTime>();
#pragma warning restore CS0612
	private readonly ReactiveProperty<DateTime> _validTime = new ReactiveProperty<DateTime>();
	private readonly ReactiveProperty<byte> _quizCount_Total = new ReactiveProperty<byte>();
	private readonly ReactiveProperty<byte> _quizCount_Curr = new ReactiveProperty<byte>();
	private readonly ReactiveProperty<byte> _correctAnswerCount = new ReactiveProperty<byte>();

	private readonly ReactiveCommand _whenSetQuizInfo = new ReactiveCommand();

	private readonly ReactiveProperty<Quiz_Elem_Impl_> _currQuizElem = new ReactiveProperty<Quiz_Elem_Impl_>();

	/// <summary>
	/// One WaitForSeconds instance, reused by every delayed change.
	/// </summary>
	private readonly WaitForSeconds _wiForSeconds = new WaitForSeconds(2f);

	/// <summary>
	/// Subscription to the pending delayed change; DelayedChangeQuizInfo sets it back to null as
	/// its first step.
	/// </summary>
	private IDisposable _coroutine;

	public QuizInfoModel()
	{
		ValidTime = _validTime.ToReadOnlyReactiveProperty().AddTo(_disposables);
		QuizCount_Total = _quizCount_Total.ToReadOnlyReactiveProperty().AddTo(_disposables);
		QuizCount_Curr = _quizCount_Curr.ToReadOnlyReactiveProperty().AddTo(_disposables);
		CurrQuizElem = _currQuizElem.ToReadOnlyReactiveProperty().AddTo(_disposables);
		CorrectAnswerCount = _correctAnswerCount.ToReadOnlyReactiveProperty().AddTo(_disposables);
	}

	public ReactiveCommand WhenSetQuizInfo => _whenSetQuizInfo;

	/// <summary>
	/// With doCommand false, the values are written without raising WhenSetQuizInfo.
	/// DelayedChangeQuizInfo relies on this because it has already raised the command before
	/// waiting.
	/// </summary>
	public void SetQuizInfo(ref QuizInfo_ info, bool doCommand = true)
	{
		_validTime.Value = info._kValidTime.CreateNewLocalDateTime();
		_quizCount_Total.Value = info._byQuizCount_Total;
		_quizCount_Curr.Value = info._byQuizCount_Curr;
		_correctAnswerCount.Value = info._byQuizCount_CorrectAnswer;
		_currQuizElem.Value = info._kCurrQuizElem;

		if (doCommand)
		{
			WhenSetQuizInfo.Execute();
		}
	}

	public void ChangeQuizInfo(Changed_Quiz_ info)
	{
		// Disposing the earlier subscription stops a delayed change that has not yet written its
		// values, so only the latest change is applied.
		_coroutine.SafeDispose(); // 만약 해당 프레임에서 ChangeQuiAnswer가 진행되지 않았를 경우에 처리

		_coroutine = Observable.FromCoroutine(_ => DelayedChangeQuizInfo(info)).Subscribe();

		// The run counts as finished once the current count reaches the total (for example total
		// 5, current 5), and only then is the correct-answer count logged.
		if (info._kQuizInfo._byQuizCount_Total <= info._kQuizInfo._byQuizCount_Curr)
		{
			//auto profile targeting event
			FirebaseAnalytics.LogEvent("QUIZ", "CORRECT_COUNT", info._kQuizInfo._byQuizCount_CorrectAnswer);
		}
	}

	/// <summary>
	/// WhenSetQuizInfo fires while the properties still hold the old values, and the new ones
	/// arrive later. The wait is skipped only when both the new and the stored current count are 0.
	/// New 0 with stored 3 waits two seconds, new 0 with stored 0 applies at once, and new 2 always
	/// waits.
	/// </summary>
	private IEnumerator DelayedChangeQuizInfo(Changed_Quiz_ info)
	{
		_coroutine = null;

		WhenSetQuizInfo.Execute();

		if (info._kQuizInfo._byQuizCount_Curr == 0)
		{
			if (_quizCount_Curr.Value > 0) // 퀴즈가 이미 있을 경우에는
			{
				yield return _wiForSeconds;
			}
		}
		else
		{
			yield return _wiForSeconds;
		}

		SetQuizInfo(ref info._kQuizInfo, false);
	}

	public void Dispose()
	{
		// Clear disposes the registered read-only wrappers.
		_disposables.Clear();
	}
}
