/*
 * Shows floating damage, exp and gold numbers for an actor. It loads a damage panel prefab under
 * the damage UI root, choosing the main-actor variant by actor type. On each load it hands the
 * prefab's HUDText to an IDamageTextSetting and loads the text prefab. HP changes from
 * AbilityChanged, exp property changes and gold replacements in the inventory each become a call
 * on that setting. The setting decides placement, colour and formatting.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

public class DamagePanelController : ActorComponent
{
	public DamagePanelController(
		DiContainer container,
		ITiming timing,
		ICamera camera,
		Bundle.IService service,
		IUnityModel uModel,
		ActorModel actorModel,
		IDamageTextSetting	damageTextSetting,
		DamagePanelUiRootComponent damageUI,
		IUnit unit
	)
	:base( container, timing, camera, service, uModel, actorModel )
	{
		this.Instantiator = this.ZenjectInstantiator;
		this._damageTextSetting = damageTextSetting;
		this._damageUI = damageUI;
		this.Unit = unit;
		this._panelPrefaPath = (actorModel.ActorType == ActorType.MAIN_ACTOR)
					 			? MainActorPanelPrefaPath
								: PanelPrefaPath;
		// Seeds exp tracking with the current value, so the first popup shows only the gain after
		// creation.
		this._disposables.Clear();
		this._previousExp = this.Unit.ExpProperty.Value;
		this.SyncOffset = new Vector3 (0, 0.3f, 0);
		// Exp and gold gained pop up as the unit's exp and gold change; a unit made without the tables
		// keeps no money.
		this.Unit.ExpProperty.Skip( 1 ).Subscribe( this.AddExpText ).AddTo( this._disposables );
		if( this.Unit.InventoryStorage != null )
		{
			this.Unit.InventoryStorage.ContMoney.ObserveReplace().Where( e => e.Key == Protocol.MONEY_TYPE.GOLD )
				.Subscribe( e => this.AddGoldText( e.OldValue, e.NewValue ) ).AddTo( this._disposables );
		}
	}

	protected override void Terminate()
	{
		// Subscriptions end before base termination, and clearing Unit detaches the AbilityChanged
		// handler.
		this._disposables.Clear();
		base.Terminate();
		this.Unit = null;
	}

	protected override string HierarchyPath { get {return string.Empty;}}
	protected override Transform Parent { get { return this._damageUI.transform;} }
	protected override string PrefabPath { get { return this._panelPrefaPath;} }
	
	protected override void OnFrameLoaded()
	{
		this._rootFrame = this.FrameTransform;
		// Scales the frame down by 0.003.
		this._rootFrame.localScale = Vector3.one * 0.003f;
		this._damageTextSetting.SetHudText( this._rootFrame.GetComponent<HUDText>() );
		// The text prefab is loaded on each frame load; the setting's Add methods return early
		// while the prefab or HUDText is null.
		this._textPrefab = this.PrefabService.LoadResource<GameObject>( TextPrefaPath );
	}

	protected override void OnFrameUnloaded()
	{
		this._rootFrame = null;
	}

	private IUnit						Unit
	{
		get
		{
			return this._unit;
		}
		set
		{
			// Assigning the same unit does nothing, which avoids adding the handler twice;
			// otherwise the handler moves from the old unit to the new one.
			if( EqualityComparer<IUnit>.Default.Equals( this._unit, value ) )
			{
				return;
			}
			
			if( this._unit != null )
			{
				this._unit.Abilities.AbilityChanged -= this.OnAbilChanged;
			}
			this._unit = value;
			
			if( this._unit != null )
			{
				this._unit.Abilities.AbilityChanged += this.OnAbilChanged;
			}
		}
	}

	private void AddExpText( long value )
	{
		// The popup shows the difference from the last seen value. For example, 100 to 130 shows
		// 30, after which 130 becomes the new baseline.
		var expDiff = value - this._previousExp;
		
		this.Visible = true;
		
		this._damageTextSetting.AddExp( expDiff, this._textPrefab );
		
		this._previousExp = this.Unit.ExpProperty.Value;
	}

	private void AddGoldText( long prevValue, long value )
	{
		var diff = value - prevValue;
		// Only gains are shown, so a change from 500 to 450 gold shows nothing.
		if( diff <= 0 )
		{
			return;
		}
		
		this.Visible = true;
		this._damageTextSetting.AddGold( diff, this._textPrefab );
	}

	private void AddDamageText( int value, bool isCritical )
	{
		if( value == 0 )
		{
			return;
		}
		
		this.Visible = true;
		this._damageTextSetting.AddDamage( value, isCritical, this._textPrefab );
	}

	private void OnAbilChanged(object sender, AbilityChangedEventArgs e)
	{
		var ABIL_TYPE = e.AbilityId;
		switch (ABIL_TYPE)
		{
		case ABIL_TYPE.HP:
			{
				// Only changes with a non-zero Cause are shown.
				if( (int)e.Cause != 0 )
				{
					// New minus previous, so a loss is negative: HP 200 to 150 passes -50,
					// narrowed to int.
					var diff = e.GetNewValue() - e.GetPrevValue();
					this.AddDamageText( (int)diff, e.Result == Protocol.UNIT_TRAN_RESULT.CRITICAL_DAMAGE );
				}
			}
			break;
		default:
			break;
		}
	}

	private readonly IDamageTextSetting			_damageTextSetting;
	private readonly DamagePanelUiRootComponent _damageUI;
	private readonly CompositeDisposable 		_disposables = new CompositeDisposable();
	private const string MainActorPanelPrefaPath	= "UI/HUD/DamagePanel_MainActor";
	private const string PanelPrefaPath				= "UI/HUD/DamagePanel";
	private const string TextPrefaPath				= "UI/HUD/DamageText";
	private readonly string						_panelPrefaPath;
	private 		 Transform						_rootFrame;
	private			 GameObject						_textPrefab;
	private			 IUnit							_unit;
	private			 long							_previousExp;
}
