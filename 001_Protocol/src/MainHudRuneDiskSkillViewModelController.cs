using System.Linq;
using UniRx;
using Zenject;


public class MainHudRuneDiskSkillViewModelController : ContentsViewModelController<MainHudRuneDiskSkillViewModel>
{
	private readonly MainHudRuneDiskSkillViewModel _model;
	private readonly MainHUDLegendRuneDiskViewModel _runeDiskViewModel;
	private readonly MainHUDLegendMenuViewModel _menuViewModel;
	private readonly LearnedSkillModel _learnedSkillModel;
	private readonly ContentsSelectModel _contentsSelectModel;

	private readonly DefSkillTable _defSkillTable;
	private readonly DefItem _defItem;

	private readonly CompositeDisposable _disposables = new CompositeDisposable();

	/// <summary>
	/// The constructor's subscriptions go into _disposables, which Dispose releases.
	/// </summary>
	public MainHudRuneDiskSkillViewModelController(
		MainHudRuneDiskSkillViewModel model,
		MainHUDLegendRuneDiskViewModel runeDiskViewModel,
		MainHUDLegendMenuViewModel menuViewModel,
		[Inject (Id = "MAIN")]  IUnit unit, 
		ContentsSelectModel contentsSelectModel,
		DefSkillTable defSkillTable,
		DefItem defItem) : base(model, contentsSelectModel)
	{
		_model = model;
		_runeDiskViewModel = runeDiskViewModel;
		_menuViewModel = menuViewModel;
		_learnedSkillModel = unit.LearnedSkillModel;
		_contentsSelectModel = contentsSelectModel;
		_defSkillTable = defSkillTable;
		_defItem = defItem;

		//비활성화되었을때.
		_model.Visible.Where(e=> !e.Visible)
			.Subscribe(_=>{
				//선택된 룬디스크의 데이터.
				_model.SetSelectRuneDiskSkillNo(0);
				_model.SetEquipRuneDiskSkillNo(0);
				_model.SetSelectRuneDiskCategory(Protocol.SKILL_CATEGORY.NONE);
			}).AddTo(_disposables);


		//룬디스크 개화버튼 클릭.
		_model.WhenRuneDiskUpgradeClick
			.Subscribe(_=>{OnRuneDiskUpgradeClick();})
			.AddTo(_disposables);

	}


	public override void Dispose()
	{
		base.Dispose();
		_disposables.SafeDispose();
	}


	protected override void OnFrameLoaded ()
	{
		base.OnFrameLoaded ();
	}

	protected override void OnFrameUnloaded ()
	{
		base.OnFrameUnloaded ();
	}

	//선택된 스킬이 첫 개화가 가능하면 룬디스크로 전환.
	//아니면 서버에 개화 패킷 전송.
	private void OnRuneDiskUpgradeClick()
	{
		// Any false result here sends an enchant request, including when the level, gold or item
		// count is too low.
		if(IsFirstActiveRuneDisk())
		{
			//변경전 저장해 둬야하는 데이터
			var backupCategory = _model.SelectRuneDiskCategory;
			// Copy the selection now, because the reset below overwrites it before it is handed to
			// the rune-disk view.
			var backupSkillNo = _model.SelectRuneDiskSkillNo;

			//변경중에 데이터 오염 제거.
			_model.SetSelectRuneDiskSkillNo(0);
			_model.SetEquipRuneDiskSkillNo(0);
			_model.SetSelectRuneDiskCategory(Protocol.SKILL_CATEGORY.NONE);

			//현재 컨텐츠 비활성화.
			_model.SetVisible(false);

			//변경하려는 컨텐츠의 data설정.
			_contentsSelectModel.SetContents(CONTENTS_TYPE.RUNE_DISK);
			// The category and skill are assigned only after the rune-disk view has been made
			// visible.
			_runeDiskViewModel.SetVisible(true);
			_runeDiskViewModel.SelectCategory.Value = backupCategory;
			_runeDiskViewModel.SelectRuneDiskItem.Value = backupSkillNo;
		
		}
		else
		{
			//info상태는 룬디스크에서 호출 하므로, 정보창에서 개화시 룬디스크 변경할 필요가 없다.
			_menuViewModel.SendMessage_RuneDiskEnchant(_model.SelectRuneDiskSkillNo);
		}

	}

	//첫 활성화인지.
	//가능하면 true, 가능하지않으면 false리턴.
	private bool IsFirstActiveRuneDisk()
	{
		int skillNo = _model.SelectRuneDiskSkillNo;
		//선택된 스킬의 레벨.
		var currentLevel = _learnedSkillModel.LearnedSkillLv(skillNo);

		//개화되지 않은(0렙) 스킬인지.
		if(0 != currentLevel)
		{
			// Skills already at level 1 or higher never take the screen switch.
			return false;
		}

		//개화하려는 스킬의 개화에 필요한 레벨, 골드, 아이템.
		var needSkillUp = _defSkillTable.FindLevelUpCostData(skillNo, 1);

		//레벨충족.
		if(_menuViewModel.Unit.Level < needSkillUp.Need_Level)
		{
			return false;
		}

		//골드충족
		long currentGold = 0;
		// If GetMoney does not find the money, currentGold stays 0. Any positive Need_Money then
		// fails.
		_menuViewModel.InventoryStorage.GetMoney(Protocol.MONEY_TYPE.ARR_MIN, out currentGold);
		if(currentGold < needSkillUp.Need_Money)
		{
			return false;
		}

		//개화하기 위한 아이템.
		IItemData itemData = _defItem.FindItemData(needSkillUp.Req_Item_Id);
		int needItemCount = needSkillUp.Req_Item_Count;

		int currentItemCount = 0;
		IItemDataBase itemDataBase;
		// If the item is not in the inventory, this returns false even when Req_Item_Count is 0.
		if(_menuViewModel.InventoryStorage.TryGetItemByItemID(itemData.InvType, itemData.Index, out itemDataBase))
		{
			currentItemCount = itemDataBase.ItemCount;
		}
		else
		{
			return false;
		}

		//아이템충족
		if(currentItemCount < needItemCount)
		{
			return false;
		}

		//모두 충족하면 개화가 가능하다.
		return true;
	}

}
