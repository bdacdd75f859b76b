/*
 * Holds two boolean flags as reactive properties: whether auto attack is on, and a
 * first-auto-attack flag that its own methods set and clear.
 */
using System;
using UniRx;


public class AutoAttackModel
{
	public ReactiveProperty<bool> IsAutoAttack {
		get { return autoProperty; }
	}
	
	private ReactiveProperty<bool> autoProperty = new ReactiveProperty<bool>();
	private ReactiveProperty<bool> autoAttackPostAuto = new ReactiveProperty<bool>();
	

	public IObservable<bool> WhenAutoAttack()
	{
		return autoProperty.AsObservable();
	}

	public IObservable<bool> WhenFirstAutoAttack()
	{
		return autoAttackPostAuto;
	}

	public void FirstAutoAttack()
	{
		autoAttackPostAuto.Value = true;
	}

	public void ClearFirstAutoAttack()
	{
		autoAttackPostAuto.Value = false;
	}

	public void Clear()
	{
		// Clear swaps in new properties, so observables obtained earlier stay bound to the old,
		// disposed ones and must be fetched again.
		autoProperty.Dispose();
		autoProperty = null;
		autoProperty = new ReactiveProperty<bool>();

		autoAttackPostAuto.Dispose();
		autoAttackPostAuto = null;
		autoAttackPostAuto = new ReactiveProperty<bool>();
	}
}
