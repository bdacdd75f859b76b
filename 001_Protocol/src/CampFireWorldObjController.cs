/*
 * Drives a camp fire world object from its unit. Level-ups show or hide the transforms stored in
 * _levels for levels 2 and 3. Trigger enter and exit set or clear the main actor's
 * CampFireModel.ContactObjectId: enter writes this unit's Quid, but only when that actor is in the
 * chair exterior state, and exit writes 0. Constructor subscriptions go into _disposables, and
 * actor termination disposes them through Terminate. AddFireEffect spawns a pooled particle and
 * places it at the object's position when the spawn completes.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UniRx;
using UnityEngine;

public partial class CampFireWorldObjController : IActorController
{
	public CampFireWorldObjController(	IUnit unit,
		IUnityModel unityModel,
		ActorModel actorModel,
		IResourceFromPool resourceFromPool )
	{
		// Layer index looked up by name once and kept in _layer.
		_layer = LayerMask.NameToLayer("WorldObjectTrigger");
		_unit = unit;
		_unityModel = unityModel;
		_actorModel = actorModel;
		_resourceFromPool = resourceFromPool;

		// All three subscriptions share _disposables, so Terminate, triggered by the actor's own
		// termination stream, ends every one of them.
		this._unit.WhenLevelUp().Subscribe( _=>
		{
			OnLevelUp();
		}).AddTo( this._disposables );
		this._unityModel.DidChangeGameObject().Subscribe( OnDidChangeGameObject ).AddTo( this._disposables );
		this._actorModel.WhenTerminate().Subscribe( _ => Terminate() ).AddTo( this._disposables );
	}

	/// <summary>
	/// Levels 3 and 2 are handled independently; a key missing from _levels is skipped. At level 2,
	/// for example, the level 3 transform is hidden and the level 2 transform is shown.
	/// </summary>
	private void OnLevelUp()
	{
		if( this._unit.Level >= 3 )
		{
			Transform  level = null;
			if( this._levels.TryGetValue( 3, out level) )
			{
				level.gameObject.SetActive( true );
			}
		}
		else
		{
			Transform  level = null;
			if( this._levels.TryGetValue( 3, out level) )
			{
				level.gameObject.SetActive( false );
			}
		}

		if(	this._unit.Level >= 2 )
		{
			Transform  level = null;
			if( this._levels.TryGetValue( 2, out level) )
			{
				level.gameObject.SetActive( true );
			}
		}
		else
		{
			Transform  level = null;
			if( this._levels.TryGetValue( 2, out level) )
			{
				level.gameObject.SetActive( false );
			}
		}
	}

	private void Terminate()
	{
		// Both composite sets and the three single subscriptions are disposed before the trigger
		// object is handled.
		this._triggerDisposables.Dispose();
		this._disposables.Dispose();
		
		DisposableExtensions.SafeDisposeKill( ref this._whenSitDownDisposable );
		DisposableExtensions.SafeDisposeKill( ref this._updateDisposable );
		DisposableExtensions.SafeDisposeKill( ref this._resetSubscribeWhenSitDownDisposable );

		// The trigger object is destroyed only while a main actor is recorded as the current
		// collider.
		if( this._colliderActor.IsNull() || this._colliderActor.ActorType != ActorType.MAIN_ACTOR )
		{
			return;
		}
		
		this._colliderActor = null;
		UnityEngine.Object.DestroyImmediate( this._triggerGameObject );
	}

	private void OnTriggerEnter( Collider collider )
	{
		ActorIdentifier identifier = collider.gameObject.GetComponent<ActorIdentifier>();
		ActorModel actorModel = identifier.Resolve<ActorModel>();
		// Any actor other than the main actor is ignored.
		if( actorModel.ActorType != ActorType.MAIN_ACTOR)
		{
			return;
		}
		// The actor is recorded before the chair check, so it stays set even when no contact id is
		// written.
		this._colliderActor = identifier.Resolve<MainActor>();
		IUnit unit = this._colliderActor.Container.Resolve<IUnit>();
		var exteriorModel = unit.ExteriorStateModel;
		Protocol.ExteriorState_ state;
		// Contact is reported only when the unit has a CHAIR exterior state.
		if( exteriorModel.TryGetValue( Protocol.EXTERIOR_TYPE.CHAIR, out state ) == false )
		{
			return;
		}
		var campFireModel = this._colliderActor.Container.Resolve<CampFireModel>();
		campFireModel.ContactObjectId.Value = this._unit.Quid;
	}

	private void OnTriggerExit( Collider collider )
	{
		// These subscriptions are disposed for every exiting collider, before the actor type is
		// checked.
		DisposableExtensions.SafeDisposeKill( ref this._whenSitDownDisposable );
		DisposableExtensions.SafeDisposeKill( ref this._updateDisposable );

		ActorIdentifier identifier = collider.gameObject.GetComponent<ActorIdentifier>();
		ActorModel actorModel = identifier.Resolve<ActorModel>();
		if( actorModel.ActorType != ActorType.MAIN_ACTOR)
		{
			return;
		}
		this._colliderActor = identifier.Resolve<MainActor>();
		var campFireModel = this._colliderActor.Container.Resolve<CampFireModel>();
		// Zero clears the contact that OnTriggerEnter wrote.
		campFireModel.ContactObjectId.Value = 0;
		this._colliderActor = null;
	}

	private void AddFireEffect()
	{
		// Spawned asynchronously from the pool with OnAddFireEffect as the callback that positions
		// the effect.
		SpawnAsyncParam	spawnAsyncParam = SpawnAsyncParam.Particle( "common/Effect01/CampFireAddFire", e => OnAddFireEffect( e ), 1.2f, null, null );
		this._resourceFromPool.SpawnAsync( spawnAsyncParam );
	}

	private void OnAddFireEffect( Transform effectTransform )
	{
		// The spawn completes later, so the effect, the model or its game object may already be
		// gone; in that case the effect is left where it spawned.
		if( effectTransform == null || this._unityModel == null || this._unityModel.GameObject == null )
		{
			return;
		}
		effectTransform.position = this._unityModel.GameObject.transform.position;
	}

	/// <summary>
	/// The tick value is ignored; each call spawns one fire effect.
	/// </summary>
	private void beh( long tick )
	{
		AddFireEffect();
	}

	/// <summary>
	/// Transforms keyed by unit level, read by OnLevelUp for levels 2 and 3.
	/// </summary>
	private readonly Dictionary<short, UnityEngine.Transform>	_levels				= new Dictionary<short, UnityEngine.Transform>();
	private readonly IResourceFromPool							_resourceFromPool;
	private int													_layer				= 0;
	private IUnit												_unit				= null;
	private IUnityModel											_unityModel			= null;
	private ActorModel											_actorModel			= null;
	private UnityEngine.GameObject								_triggerGameObject	= null;
	private IDisposable											_resetSubscribeWhenSitDownDisposable	= null;
	private IDisposable											_updateDisposable						= null;
	private IDisposable											_whenSitDownDisposable					= null;
	private IActor												_colliderActor							= null;
	private readonly CompositeDisposable                        _disposables							= new CompositeDisposable();
	private readonly CompositeDisposable                        _triggerDisposables						= new CompositeDisposable();
}
