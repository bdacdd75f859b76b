/*
 * Holds the rune disk skill panel's state as reactive values: the selected category, the selected
 * skill number and the equipped skill number. Callers write these through the Set methods, read
 * them through the getters, and watch them through the When streams. The upgrade button is routed
 * through a reactive command, so listeners receive a Unit signal on each click.
 */
using System;
using UniRx;
using Battlehub.UIControls;

public class MainHudRuneDiskSkillViewModel : ViewModel, IContentsViewModel
{
	/// <summary>
	/// ContentsTypes hands out this one-entry array itself rather than a copy.
	/// </summary>
	private readonly CONTENTS_TYPE[] _contentsTypes = new CONTENTS_TYPE[]
	{
		CONTENTS_TYPE.RUNE_DISK_SKILL
	};

	private readonly ReactiveCommand _whenMaterialItemInfoClick = new ReactiveCommand ();
	/// <summary>
	/// Starts at the enum's default value until SetSelectRuneDiskCategory is called.
	/// </summary>
	private readonly ReactiveProperty<Protocol.SKILL_CATEGORY> _selectRuneDiskCategory = new ReactiveProperty<Protocol.SKILL_CATEGORY>(default(Protocol.SKILL_CATEGORY));
	/// <summary>
	/// Both skill numbers start at 0 until their setters run.
	/// </summary>
	private readonly ReactiveProperty<int> _selectRuneDiskSkillNo = new ReactiveProperty<int>(0);
	private readonly ReactiveProperty<int> _equipRuneDiskSkillNo = new ReactiveProperty<int>(0);
	private readonly ReactiveCommand _whenRuneDiskUpgradeClick = new ReactiveCommand();



#region 프로퍼티 구현
	public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }

	public ReactiveCommand WhenMaterialItemInfoClick{ get{ return _whenMaterialItemInfoClick; } }
	public Type ItemInfoViewModelCaller { get; set; }
	public int MaterialItemIndex { get; set; }

	public void SetSelectRuneDiskCategory(Protocol.SKILL_CATEGORY category)
	{
		this._selectRuneDiskCategory.Value = category;
	}

	public void SetSelectRuneDiskSkillNo(int runeDiskSkillNo)
	{
		this._selectRuneDiskSkillNo.Value = runeDiskSkillNo;
	}

	public void SetEquipRuneDiskSkillNo(int equipSkillNo)
	{
		this._equipRuneDiskSkillNo.Value = equipSkillNo;
	}

	public Protocol.SKILL_CATEGORY SelectRuneDiskCategory
	{
		get
		{
			return this._selectRuneDiskCategory.Value;
		}
	}

	public int SelectRuneDiskSkillNo
	{
		get
		{
			return this._selectRuneDiskSkillNo.Value;
		}
	}

	public int EquipRuneDiskSkillNo
	{
		get
		{
			return this._equipRuneDiskSkillNo.Value;
		}
	}

	public IObservable<Protocol.SKILL_CATEGORY> WhenSelectRuneDiskCategory
	{
		get
		{
			// AsObservable lets subscribers read but not set Value, and UniRx replays the current
			// value to each new subscriber.
			return this._selectRuneDiskCategory.AsObservable();
		}
	}

	public IObservable<int> WhenSelectRuneDiskSkillNo
	{
		get
		{
			return this._selectRuneDiskSkillNo.AsObservable();
		}
	}

	public IObservable<int> WhenEquipRuneDiskSkillNo
	{
		get
		{
			return this._equipRuneDiskSkillNo.AsObservable();
		}
	}

	public void OnRuneDiskUpgradeClick()
	{
		// Execute pushes Unit to every current subscriber of WhenRuneDiskUpgradeClick.
		this._whenRuneDiskUpgradeClick.Execute ();
	}

	public IObservable<Unit> WhenRuneDiskUpgradeClick
	{
		get
		{
			return this._whenRuneDiskUpgradeClick.AsObservable ();
		}
	}
#endregion

#region 라이프사이클 메소드 구현
	protected override void OnFrameLoaded()
	{
	}

	protected override void OnFrameUnloaded()
	{
	}

	/// <summary>
	/// Does nothing, so the reactive fields stay undisposed.
	/// </summary>
	public void Dispose()
	{
	}
#endregion

}
