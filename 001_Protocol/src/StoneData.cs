/*
 * Keeps a stone's level and experience in ReactiveProperties so subscribers are notified. Update
 * fills them from the protocol record, and Copy fills them from another StoneData.
 */
using System;
using UniRx;
using UnityEngine;
using Protocol;

public class StoneData
{
	private readonly ReactiveProperty<short> _observeStoneLv = new ReactiveProperty<short>();
	private readonly ReactiveProperty<long> _observeExp = new ReactiveProperty<long>();

	public short StoneLv
	{
		get { return _observeStoneLv.Value; }
		set { _observeStoneLv.Value = value; }
	}

	public IObservable<short> ObserveStoneLv => _observeStoneLv;
	public long CurrentExp
	{
		get { return _observeExp.Value; }
		set { _observeExp.Value = value; }
	}

	public IObservable<long> ObserveExp => _observeExp;

	/// <summary>
	/// Level and experience are written one after the other, so a level subscriber runs before the
	/// new experience is set.
	/// </summary>
	public void Update(StoneData_Common_ stoneData)
	{
		_observeStoneLv.Value = stoneData._nStoneLv;
		_observeExp.Value = stoneData._iCurrExp;
	}

	public void Copy(StoneData stoneData)
	{
		_observeStoneLv.Value = stoneData.StoneLv;
		_observeExp.Value = stoneData.CurrentExp;

	}

}
