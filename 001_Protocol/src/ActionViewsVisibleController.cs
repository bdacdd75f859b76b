/*
 * Decides which of two action panels the main unit's HUD shows: the regular action panel or the
 * transform action panel. The choice depends on whether the HUD menu is open and on the unit's
 * stance. Three subscriptions (menu opened, menu closed, exterior modified) all feed
 * UpdateVisibleType, which maps that input to a VisibleType and writes it to a reactive property.
 * One subscriber on that property then sets both view models' visibility without tweening. An open
 * menu overrides any stance and hides both panels, and every subscription is held in one
 * CompositeDisposable that Dispose releases.
 */
using System;
using UniRx;
using Zenject;

public class ActionViewsVisibleController : IDisposable
{
	/// <summary>
	/// NONE is only the starting value; the visibility switch has no case for it, so it leaves both
	/// panels as they are.
	/// </summary>
	enum VisibleType
	{
		NONE
		, HIDE_ALL
		, ACTION
		, TRANFORM
		, RIDE
		, CHAIR
	}
	
	/// <summary>
	/// The view models are resolved on the first .Value access, which happens the first time the
	/// subscriber receives a mode other than NONE.
	/// </summary>
	private readonly Zenject.Lazy<TransformActionViewModel> _transformActionViewModel;
	private readonly Zenject.Lazy<ActionViewModel> _actionViewModel;
	private readonly ExteriorStateModel _exteriorStateModel;
	private readonly ExteriorStorageModel _exteriorStorageModel;
	private readonly MainHudMenuViewModel _mainHudMenuViewModel;

	private readonly DefItem.Ride _defItemRideTable;
	private readonly DefClassTable.Ride _defClassRideTable;
	
	private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();
	/// <summary>
	/// A UniRx ReactiveProperty notifies only when its value changes, so computing the same mode
	/// twice does not reapply visibility or rerun CheckCanRideAndFly.
	/// </summary>
	private readonly ReactiveProperty<VisibleType> _visibleType = new ReactiveProperty<VisibleType>();
	
	public ActionViewsVisibleController(
		Zenject.Lazy<TransformActionViewModel> transformActionViewModel
		, Zenject.Lazy<ActionViewModel> actionViewModel
		, [Inject(Id = "MAIN")]IUnit mainUnit
		, ExteriorStorageModel exteriorStorageModel
		, MainHudMenuViewModel mainHudMenuViewModel
		, DefItem.Ride defItemRideTable
		, DefClassTable.Ride defClassRideTable
	)
	{
		_transformActionViewModel = transformActionViewModel;
		_actionViewModel = actionViewModel;
		_exteriorStateModel = mainUnit.ExteriorStateModel;
		_exteriorStorageModel = exteriorStorageModel;
		_mainHudMenuViewModel = mainHudMenuViewModel;
		_defItemRideTable = defItemRideTable;
		_defClassRideTable = defClassRideTable;
		
		// NORMAL is passed, but UpdateVisibleType checks MenuVisible.Value first, so an open menu
		// always yields HIDE_ALL whatever the stance.
		_mainHudMenuViewModel.MenuVisible
			.Where(e => e == true)
			.Subscribe(_ =>
			{
				UpdateVisibleType(Protocol.STANCE_TYPE.NORMAL);
			})
			.AddTo(_compositeDisposable);
		
		// On close, the mode is derived again from the unit's current stance.
		_mainHudMenuViewModel.MenuVisible
			.Where(e => e == false)
			.Subscribe(_ =>
			{
				UpdateVisibleType();
			})
			.AddTo(_compositeDisposable);
		
		// The stance is read from the model itself, not from the event payload.
		_exteriorStateModel.WhenExteriorModified
			.Select(e => _exteriorStateModel.StanceType)
			.Subscribe(e =>
			{
				UpdateVisibleType(e);
			})
			.AddTo(_compositeDisposable);

		// The subscriber must exist before InitSetting pushes the first real mode. Subscribing
		// replays the current NONE value, which changes nothing.
		VisibleTypeSubscribe();
		InitSetting();
	}

	private void VisibleTypeSubscribe()
	{
		_visibleType.Value = VisibleType.NONE;
		_visibleType
			.Subscribe(e =>
			{
				switch (e)
				{
					case VisibleType.HIDE_ALL:
					case VisibleType.CHAIR:
					{
						_actionViewModel.Value.SetVisible(false, isTween: false);
						_transformActionViewModel.Value.SetVisible(false, isTween: false);	
					}
						break;
					// On a ride, the action panel appears only when CheckCanRideAndFly allows it.
					case VisibleType.RIDE:
					{
						bool canVisibleRideAndFlyBtn = CheckCanRideAndFly();
						_actionViewModel.Value.SetVisible(canVisibleRideAndFlyBtn, isTween: false);
						_transformActionViewModel.Value.SetVisible(false, isTween: false);	
					}
						break;
					case VisibleType.ACTION:
					{
						_actionViewModel.Value.SetVisible(true, isTween: false);
						_transformActionViewModel.Value.SetVisible(false, isTween: false);
					}
						break;
					case VisibleType.TRANFORM:
					{
						_actionViewModel.Value.SetVisible(false, isTween: false);
						_transformActionViewModel.Value.SetVisible(true, isTween: false);
					}
						break;
				}
			})
			.AddTo(_compositeDisposable);
	}

	/// <summary>
	/// 초기 UI View 셋팅작업
	/// </summary>
	private void InitSetting()
	{
		UpdateVisibleType();
	}

	private void UpdateVisibleType()
	{
		UpdateVisibleType(_exteriorStateModel.StanceType);
	}
	
	/// <summary>
	/// Example: menu closed and stance SITDOWN gives CHAIR (both panels hidden); an unlisted stance
	/// such as NORMAL gives ACTION.
	/// </summary>
	private void UpdateVisibleType(Protocol.STANCE_TYPE type)
	{
		VisibleType visibleType = VisibleType.NONE;

		if (_mainHudMenuViewModel.MenuVisible.Value)
		{
			visibleType = VisibleType.HIDE_ALL;
		}
		else
		{
			switch (type)
			{
				case Protocol.STANCE_TYPE.RIDE:
					visibleType = VisibleType.RIDE;
					break;
				case Protocol.STANCE_TYPE.SITDOWN:
					visibleType = VisibleType.CHAIR;
					break;
				
				case Protocol.STANCE_TYPE.TRANSFORM:
					visibleType = VisibleType.TRANFORM;
					break;
				
				default:
					visibleType = VisibleType.ACTION;
					break;
					
			}
		}
		
		_visibleType.Value = visibleType;
	}
	
	/// <summary>
	/// Returns false when no ride exterior is active, when its number is 0 or less, or when it is
	/// not in storage. Returns true when the ride is stored but either definition lookup misses.
	/// Otherwise it returns the inverse of the class's IsFly, so a stored ride whose class flies
	/// hides the action panel.
	/// </summary>
	private bool CheckCanRideAndFly()
	{
		Protocol.ExteriorState_ state;
		//활성화한 탈것 정보 가져오기
		if (_exteriorStateModel.TryGetValue(Protocol.EXTERIOR_TYPE.RIDE, out state) &&
		    state._iExteriorNo > 0)
		{
			Protocol.Ride_Impl_ ride;
			if (_exteriorStorageModel.TryGetValueRide(state._iExteriorNo, out ride))
			{
				DefItem.Ride.Data itemRideData = null;
				if (_defItemRideTable.TryGetValue(state._iExteriorNo, out itemRideData))
				{
					DefClassTable.Ride.Data classRideData = null;
					if (_defClassRideTable.TryGetValue(itemRideData.ClassID, out classRideData))
					{
						return !classRideData.IsFly;
					}
				}

				return true;
			}
		}

		return false;
	}

	public void Dispose()
	{
		// Ends all three input subscriptions and the visibility subscriber together.
		_compositeDisposable.SafeDispose();
	}
}
