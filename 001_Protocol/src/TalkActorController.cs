/*
 * Shows one UI model actor for quest dialogue. The constructor subscribes to completed contact
 * quests and to non-zero talk-actor class numbers, and both call CreateTalkActor, which replaces
 * any current actor with a new one from a factory. When that actor's model GameObject arrives,
 * OnDidChangeGameObject moves it to the UIModel layer and places it at a model panel entry
 * borrowed lazily from the locator. It then sets the entry camera from DefQuestDialogCameraSet or
 * from defaults. Terminate removes the actor and returns the entry, while Dispose ends the
 * subscriptions.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

public class TalkActorController : IDisposable
{
    /// <summary>
    /// Holds the quest subscriptions made in the constructor; they live until Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// Collects the DidChangeGameObject subscription of each created actor. Terminate clears it and
    /// Dispose disposes it.
    /// </summary>
    private readonly CompositeDisposable _changedModelDisposables = new CompositeDisposable();
    private readonly Zenject.DiContainer                 _container;
    private readonly ModelPanelEntryLocator              _locator;
    private readonly DefQuestDialogCameraSet             _questDialogCameraSet;
    private readonly DefClassTable                       _defClassTable;
    /// <summary>
    /// Holds the borrowed entry, or null when none is held. ModelEntry fills it and
    /// ReturnModelEntry empties it, and outside subscribers see both changes.
    /// </summary>
    private readonly ReactiveProperty<EntryModel>        _entryModelProperty = new ReactiveProperty<EntryModel>();
    /// <summary>
    /// Resolved from the container on the first CreateTalkActor, not in the constructor.
    /// </summary>
    private          Zenject.IFactory<UIModelActor>     _uiActorFactory;
    private IActor                                       _actor;
    private GameObject                                   _actorGameobject;
    private Transform                                    _actorTransform;
    /// <summary>
    /// These are the default camera local position and Euler angles, used when the actor's model
    /// has no camera set row.
    /// </summary>
    private readonly Vector3 _basePos = new Vector3(0, 0.8f, 1);
    private readonly Vector3 _baseRot = new Vector3(0, 180, 1);
    /// <summary>
    /// A value of -1 means the layer has not been looked up yet.
    /// </summary>
    private       int        _uiModelLayer = -1;

    public TalkActorController(
        DiContainer                container, 
        ModelPanelEntryLocator     locator,
        DefQuestDialogCameraSet    dialogCameraSet,
        DefClassTable              classTable,
        [Inject(Id = "MAIN")] QuestModel questModel)
    {
        _container            = container;
        _locator              = locator;
        _questDialogCameraSet = dialogCameraSet;
        _defClassTable        = classTable;

        _disposables.Clear();

        // NPC Contact 인 경우 동작에 따른 NPC 생성
        questModel.WhenDonedContact()
                  .Where(e => e.QuestType == Protocol.QUEST_TYPE.CONTACT)
                  .Subscribe(e =>
                             {
                                 // For contact quests, ConditionID1 is used as the class number of
                                 // the actor to show.
                                 CreateTalkActor(e.ConditionID1);
                             })
                  .AddTo(_disposables);

        // NPC 메인 컷씬
        questModel.OrdinaryTalkActorClassNo
                  .Where(e => e != 0)
                  .Subscribe(CreateTalkActor)
                  .AddTo(_disposables);
    }

    /// <summary>
    /// Setting this to null also drops the cached GameObject and Transform of the old model.
    /// </summary>
    private IActor TalkActor
    {
        get { return _actor; }
        set
        {
            _actor = value;
            if (_actor == null)
            {
                _actorGameobject = null;
                _actorTransform  = null;
            }
        }
    }

    private int UIModellayer
    {
        get
        {
            // LayerMask.NameToLayer returns -1 for an unknown layer, in which case the lookup
            // repeats on every read.
            if (_uiModelLayer > -1)
                return _uiModelLayer;

            _uiModelLayer = LayerMask.NameToLayer("UIModel");
            return _uiModelLayer;
        }
    }

    // Entry 변경, 혹은 Reset 시 외부에서 구독해서 처리할 수 있도록 함.
    public ReactiveProperty<EntryModel> EntryModelProperty
    {
        get { return _entryModelProperty; }
    }

    /// <summary>
    /// Terminates any current actor before creating the next one. ClassNo is set, and the model
    /// subscription made, before Initialize spawns the actor.
    /// </summary>
    private void CreateTalkActor(int classNo)
    {
        if (_uiActorFactory == null)
            _uiActorFactory = _container.Resolve<IFactory<UIModelActor>>();

        if (TalkActor != null)
        {
            // 기존 액터 제거.
            // 이전 액터와 현재 액터의 타이밍 문제로 인해 null이 들어올 수 있음.
            // 이전 액터를 제거해주는 것을 선호.
            TalkActor.Terminate();
            TalkActor = null;
        }

        TalkActor = _uiActorFactory.Create();
        TalkActor.ActorUnit.ClassNo = classNo;
        
        TalkActor.Model.DidChangeGameObject()
                 .Subscribe(OnDidChangeGameObject)
                 .AddTo(_changedModelDisposables);
        
        // 스폰.
        TalkActor.Initialize(Vector3.zero);
    }

    /// <summary>
    /// Null models are ignored. The first use of ModelEntry here borrows an entry from the locator.
    /// If the class number has no class data, the model stays placed but the camera keeps the pose
    /// left by UpdateCamera. Otherwise the model's ModelId chooses a camera set row, and the
    /// defaults are used when no row exists.
    /// </summary>
    private void OnDidChangeGameObject(IUnityModel uModel)
    {
        if (uModel == null)
            return;

        TalkActor.InputModel.UIMode.Value = true;
        _actorGameobject = uModel.GameObject;
        _actorTransform  = _actorGameobject.transform;
        
        _actorTransform.ChangeLayersRecursively(UIModellayer);

        _actorTransform.position = ModelEntry.transform.position;
        _actorTransform.localScale = Vector3.one;
        _actorTransform.rotation = Quaternion.identity;

        ModelEntry.UpdateBounds();
        ModelEntry.UpdateCamera();
        
        var data = _defClassTable.FindClassData(TalkActor.ActorUnit.ClassNo);
        if (data == null)
            return;

        DefQuestDialogCameraSet.Data d;
        if (_questDialogCameraSet.TryGetValue(data.ModelId, out d))
        {
            ModelEntry.GetCamera.transform.localPosition = d.GetVector3();
            ModelEntry.GetCamera.transform.localEulerAngles = d.GetRotateVector3();
        }
        else
        {
            ModelEntry.GetCamera.transform.localPosition = _basePos;
            ModelEntry.GetCamera.transform.localEulerAngles = _baseRot;
        }
    }

    public void SetUiAspect(float aspect)
    {
        // If no entry is held yet, this borrows one before setting the aspect.
        ModelEntry.GetCamera.aspect = aspect;
		ModelEntry.UpdateCamera();
    }

    /// <summary>
    /// The order is: terminate the actor, return the entry, then drop the model subscriptions. It
    /// is safe to call with no actor or no entry.
    /// </summary>
    public void Terminate()
    {
        if (TalkActor != null)
        {
            TalkActor.Terminate();
            TalkActor = null;
        }

        ReturnModelEntry();
        _changedModelDisposables.Clear();
    }

    public void Action()
    {
        // Does nothing without an actor; otherwise it calls UseSkill with 1 on the actor's input
        // model.
        if (TalkActor == null)
            return;

        TalkActor.InputModel.UseSkill(1);
    }

    /// <summary>
    /// Lazily borrows an entry from the locator and keeps it in EntryModelProperty, so later reads
    /// reuse the same entry until ReturnModelEntry.
    /// </summary>
    private EntryModel ModelEntry
    {
        get
        {
            var entry = EntryModelProperty.Value;
            if (ReferenceEquals(entry, null))
            {
                var result = _locator.GetEntry();
                EntryModelProperty.Value = result;
                entry                    = result;
            }

            return entry;
        }
    }

    /// <summary>
    /// Does nothing when no entry is held. Otherwise it hands the entry back and then sets the
    /// property to null.
    /// </summary>
    private void ReturnModelEntry()
    {
        if (EntryModelProperty.Value == null)
        {
            return;
        }
        
        EntryModelProperty.Value.Return();
        EntryModelProperty.Value = null;
    }

    /// <summary>
    /// Only ends subscriptions. Terminate is the call that removes the actor and returns the entry.
    /// </summary>
    public void Dispose()
    {
        _disposables.Dispose();
        _changedModelDisposables.Dispose();
    }

}
