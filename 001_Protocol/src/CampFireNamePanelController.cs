/*
 * Adds a camp fire extra panel to a unit's name panel. The panel shows three ten-step gauges for
 * the enter count of the unit's class and level locks for the unit's level. OnFrameLoaded builds
 * the extra prefab under the frame's "Widget" node, links its sprites and label, subscribes to
 * level-ups and draws the first state. OnFrameUnloaded destroys the panel again, so each frame
 * load builds a new one. Count updates arrive through the EnterCountModel PropertyChanged handler,
 * and Terminate detaches that handler.
 */
using System;
using UnityEngine;
using Zenject;
using UniRx;

public class CampFireNamePanelController : NamePanelController
{
	/// <summary>
	/// Resource path of the extra panel that is instantiated under the name panel frame.
	/// </summary>
	private const string	_campFireExtraNamePanelPrefab   = "UI/HUD/NamePanelExtra01";
	private GameObject		_campFireExtra					= null;
	private UILabel			_extraMessageLabel				= null;
	private UISprite		_level01						= null;
	private UISprite		_level02						= null;
	private UISprite		_level03						= null;
	private UISprite		_level02Lock					= null;
	private UISprite		_level03Lock					= null;
	/// <summary>
	/// Last enter count read for this unit's class; RefreshCampFireEnterCount turns it into gauge
	/// fills.
	/// </summary>
	private int				_currentEnterCount				= 0;
	/// <summary>
	/// Level-up subscription made in each OnFrameLoaded and disposed on unload and on terminate.
	/// </summary>
	private IDisposable		_whenLevelUpDisposable			= null;
	private Model.EnterCountModel _enterCountModel			= null;
	private readonly DefEnterCount	_defEnterCount;

	public CampFireNamePanelController(
		DiContainer				container,
		ITiming					timing,
		ICamera					camera,
		Bundle.IService			service,
		IUnityModel				uModel,
		ActorModel				actorModel,
		NamePanelUiRootComponent ui3D,
		[Inject(Id = "MAIN")] QuestModel questModel,
		IUnit					unit,
		InputModel				inputModel,
		[InjectOptional] IHangable          hangable,
		PortraitViewModel		portraitViewModel,
		IAtlasPool				atlasPool,
		DefClassTable			defClass,
		DefEffect				defEffect,
		DefNameTag				defNameTag,
		DefPortrait				defPortrait,
		DefItem.SoulWeapon		defItemSoulWeapon,
		IResourceFromPool       resourceFromPool,
		Model.EnterCountModel	enterCountModel,
		DefEnterCount			defEnterCount,
		[InjectOptional] INamePanelModel namePanelModel,
		[Inject(Id = "MAIN")] IUnit     mainUnit
	)
	:base(	container, timing, camera, service, uModel, actorModel,
			ui3D,
			questModel, unit, inputModel,
			hangable, portraitViewModel, atlasPool,
			defClass, defEffect, defNameTag, defPortrait, defItemSoulWeapon,
			resourceFromPool, namePanelModel, mainUnit
		)
	{
		this.Instantiator = this.ZenjectInstantiator;
		this._defEnterCount = defEnterCount;
		this.EnterCountModel = enterCountModel;
	}

	public Model.EnterCountModel EnterCountModel
	{
		get
		{
			return this._enterCountModel;
		}
		// Moves the PropertyChanged handler from the old model to the new one, so a replaced or
		// nulled model no longer calls back into this panel.
		set
		{
			if( this._enterCountModel != null )
			{
				this._enterCountModel.PropertyChanged -= OnEnterCountModelChanged;
			}
			
			this._enterCountModel = value;
			
			if( this._enterCountModel != null )
			{
				this._enterCountModel.PropertyChanged += OnEnterCountModelChanged;
			}
		}
	}

	protected override void OnFrameLoaded()
	{
		base.OnFrameLoaded();
		// The panel is built only while none exists; OnFrameUnloaded nulls the field, so every
		// reload builds it again.
		if( this._campFireExtra.IsNull() )
		{
			this._campFireExtra = this.CreatePrefab( _campFireExtraNamePanelPrefab );
			this._campFireExtra.RemoveClonePostfixFromName();
			GameObject widget = null;
			this.FrameTransform.LinkGameobject( "Widget", ref widget );
			// The panel is parented under "Widget" with zero position and unit scale, and takes
			// the widget's layer so it renders with the rest of the frame.
			this._campFireExtra.transform.parent = widget.transform;
			this._campFireExtra.transform.localPosition = Vector3.zero;
			this._campFireExtra.transform.localScale = Vector3.one;
			this._campFireExtra.transform.ChangeLayersRecursively( widget.gameObject.layer );
		}

		this._campFireExtra.transform.LinkComponent( "Level01/Rate", ref this._level01 );
		this._campFireExtra.transform.LinkComponent( "Level02/Rate", ref this._level02 );
		this._campFireExtra.transform.LinkComponent( "Level03/Rate", ref this._level03 );
		this._campFireExtra.transform.LinkComponent( "Level02/Lock", ref this._level02Lock );
		this._campFireExtra.transform.LinkComponent( "Level03/Lock", ref this._level03Lock );
		this._campFireExtra.transform.LinkComponent( "ExtraMessage", ref this._extraMessageLabel );
		// Subscribed before the class check below, so lock state still follows level-ups when the
		// class has no enter-count data.
		this._whenLevelUpDisposable = this._unit.WhenLevelUp().Subscribe( _=>
		{
			OnLevelUp();
		});
		var def = this._defEnterCount.FindData( this._unit.ClassNo );
		// A class with no DefEnterCount entry leaves the gauges and locks as the prefab made them.
		if( def.IsNull() )
		{
			return;
		}

		this._currentEnterCount = this.EnterCountModel.GetEnterCount( this._unit.ClassNo );
		this.RefreshCampFireEnterCount();
		// Sets the initial label and locks, since the level-up stream only reports later changes.
		this.OnLevelUp();
	}

	protected override void OnFrameUnloaded()
	{
		base.OnFrameUnloaded();
		// Unparented before DestroyImmediate so the frame hierarchy no longer holds the object.
		this._campFireExtra.transform.parent = null;
		UnityEngine.Object.DestroyImmediate( this._campFireExtra );
		this._campFireExtra = null;
		this._whenLevelUpDisposable.SafeDispose();
	}

	protected override void Terminate()
	{
		// Setting null also unsubscribes OnEnterCountModelChanged from the model.
		this.EnterCountModel = null;
		base.Terminate();
		this._whenLevelUpDisposable.SafeDispose();
	}

	protected void OnEnterCountModelChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
	{
        // While hidden, count changes are dropped; the next OnFrameLoaded reads the current count
        // again.
        if( this.Visible == false)
		{
			return;
		}

		switch( e.PropertyName )
		{
		case "UpdateEnterCountId":
			// The model reports which class changed, and only a change for this unit's class
			// refreshes the gauges.
			if( this.EnterCountModel.UpdateEnterCountId == this._unit.ClassNo )
			{
				this._currentEnterCount = this.EnterCountModel.GetEnterCount( this._unit.ClassNo );
				this.RefreshCampFireEnterCount();
			}
			break;
		}
	}

	/// <summary>
	/// Each gauge covers ten entries. For example, 14 fills Level01 fully, Level02 to 0.4 and
	/// leaves Level03 empty, while exactly 10 still takes the last branch and fills Level01 to 1.0.
	/// </summary>
	private void RefreshCampFireEnterCount()
	{
		if( this._currentEnterCount > 20 )
		{
			this._level03.fillAmount = (float)( this._currentEnterCount - 20 ) * 0.1f;
			this._level02.fillAmount = 1;
			this._level01.fillAmount = 1;
		}
		else if(	this._currentEnterCount > 10 )
		{
			this._level03.fillAmount = 0;
			this._level02.fillAmount = (float)( this._currentEnterCount - 10 ) * 0.1f;
			this._level01.fillAmount = 1;
		}
		else
		{
			this._level03.fillAmount = 0;
			this._level02.fillAmount = 0;
			this._level01.fillAmount = (float)this._currentEnterCount * 0.1f;
		}
	}

	private void OnLevelUp()
	{
		if( this._unit.IsNull() )
		{
			return;
		}
		
		if( this._extraMessageLabel.IsNull() )
		{
			return;
		}
		
		// Level 3 or higher unlocks both extra gauges, level 2 unlocks only Level02, and anything
		// lower keeps both locked, each with its own localized message.
		if( this._unit.Level >= 3 )
		{
			this._extraMessageLabel.text = Localization.Get( "CameFireExpLevel03" );
			this._level03Lock.gameObject.SetActive( false );
			this._level02Lock.gameObject.SetActive( false );
		}
		else if(	this._unit.Level >= 2 )
		{
			this._extraMessageLabel.text = Localization.Get( "CameFireExpLevel02" );
			this._level03Lock.gameObject.SetActive( true );
			this._level02Lock.gameObject.SetActive( false );
		}
		else
		{
			this._extraMessageLabel.text = Localization.Get( "CameFireExpLevel01" );
			this._level03Lock.gameObject.SetActive( true );
			this._level02Lock.gameObject.SetActive( true );
		}
	}
}
