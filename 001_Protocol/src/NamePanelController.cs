using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

// An actor's name panel under the 3D UI root: the unit's name (its class row's for a unit without one), hidden while its HIDE_NAME ability is set, and the
// chat balloon that the name panel model opens and closes.
public class NamePanelController : ActorComponent
{
    private const string NamePanelPrefab = "UI/HUD/NamePanel";
    protected readonly IUnit _unit;
    private readonly NamePanelUiRootComponent _ui3D;
    private readonly INamePanelModel _namePanelModel;
    private readonly DefClassTable _defClass;
    private readonly CompositeDisposable _frameDisposables = new CompositeDisposable();
    private UILabel _nameLabel;
    private UILabel _chatLabel;

    public NamePanelController(DiContainer container, ITiming timing, ICamera camera, Bundle.IService service, IUnityModel uModel, ActorModel actorModel,
        NamePanelUiRootComponent ui3D, [Inject(Id = "MAIN")] QuestModel questModel, IUnit unit, InputModel inputModel, [InjectOptional] IHangable hangable,
        PortraitViewModel portraitViewModel, IAtlasPool atlasPool, DefClassTable defClass, DefEffect defEffect, DefNameTag defNameTag, DefPortrait defPortrait,
        DefItem.SoulWeapon defItemSoulWeapon, IResourceFromPool resourceFromPool, [InjectOptional] INamePanelModel namePanelModel, [Inject(Id = "MAIN")] IUnit mainUnit)
        : base(container, timing, camera, service, uModel, actorModel)
    {
        _ui3D = ui3D;
        _unit = unit;
        _namePanelModel = namePanelModel;
        _defClass = defClass;
        SyncOffset = Vector3.up * 2f;
    }

    protected override string HierarchyPath => string.Empty;
    protected override Transform Parent => _ui3D.transform;
    protected override string PrefabPath => NamePanelPrefab;

    protected override void OnFrameLoaded()
    {
        FrameTransform.LinkComponent("Widget/Name", ref _nameLabel);
        FrameTransform.LinkComponent("Widget/Chat", ref _chatLabel);
        // A monster or NPC carries no name of its own: its class row names it.
        DefClassTable.BaseData classData;
        _nameLabel.text = string.IsNullOrEmpty(_unit.Name) && _defClass.TryGetData(_unit.ClassNo, out classData) ? Localization.Get(classData.NameId) : _unit.Name;
        _chatLabel.gameObject.SetActive(false);
        Visible = _unit.Abilities.Get(ABIL_TYPE.HIDE_NAME) <= 0;
        _unit.Abilities.WhenChangedAbility().Where(e => e.AbilityId == ABIL_TYPE.HIDE_NAME)
            .Subscribe(e => Visible = e.GetNewValue() <= 0).AddTo(_frameDisposables);
        if (_namePanelModel == null) return;
        _namePanelModel.ActiveChat.Subscribe(text =>
        {
            _chatLabel.text = text;
            _chatLabel.gameObject.SetActive(true);
        }).AddTo(_frameDisposables);
        _namePanelModel.InactiveChat.Subscribe(_ => _chatLabel.gameObject.SetActive(false)).AddTo(_frameDisposables);
    }

    protected override void OnFrameUnloaded() => _frameDisposables.Clear();
}
