using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Puts a model of the main unit's class in a model panel entry while the preview is shown, hands
/// the entry to the view once the model is loaded, and turns the model by the touch pad's drags.
/// </summary>
public class CharacterPreviewViewModelController : ViewController<CharacterPreviewViewModel>
{
    readonly IUnit _unit;
    readonly IFactory<UIModelActor> _actorFactory;
    readonly ModelPanelEntryLocator _locator;
    readonly CompositeDisposable _actorDisposables = new CompositeDisposable();

    public CharacterPreviewViewModelController(CharacterPreviewViewModel model, [Inject(Id = "MAIN")] IUnit unit, IFactory<UIModelActor> actorFactory,
        ModelPanelEntryLocator locator) : base(model)
    {
        _unit = unit;
        _actorFactory = actorFactory;
        _locator = locator;
        model.OnShow.Subscribe(_ => model.SetVisible(true, false)).AddTo(GetDisposable());
        model.OnFrameLoadedCompleted.Subscribe(_ => ShowActor()).AddTo(GetDisposable());
        model.Visible.Where(e => !e.Visible).Subscribe(_ => HideActor()).AddTo(GetDisposable());
        model.OnDragTouchPad.Subscribe(delta =>
        {
            // A drag to the right turns the model to its left.
            model.RotationY -= delta * model.RotateSpeed;
            if (model.RenderActor != null && model.RenderActor.Model.GameObject != null)
                model.RenderActor.Model.GameObject.transform.rotation = Quaternion.Euler(0f, model.RotationY, 0f);
        }).AddTo(GetDisposable());
    }

    void ShowActor()
    {
        HideActor();
        Model.Entry = _locator.GetEntry();
        Model.RotationY = 0f;
        var actor = _actorFactory.Create();
        actor.ActorUnit.ClassNo = _unit.ClassNo;
        Model.RenderActor = actor;
        actor.Model.DidChangeGameObject().Where(e => e != null && e.GameObject != null).Subscribe(uModel =>
        {
            actor.InputModel.UIMode.Value = true;
            var transform = uModel.GameObject.transform;
            transform.position = Model.Entry.transform.position;
            transform.localScale = Model.RenderScale;
            transform.rotation = Quaternion.identity;
            Model.WhenInitializeEntryModel.Execute();
            Model.ModelPos.Execute(transform.position);
        }).AddTo(_actorDisposables);
        actor.Initialize(Vector3.zero, 0f);
    }

    void HideActor()
    {
        _actorDisposables.Clear();
        if (Model.RenderActor != null)
            Model.RenderActor.Terminate(0f);
        Model.RenderActor = null;
        if (Model.Entry != null)
            Model.Entry.Return();
        Model.Entry = null;
    }

    public override void Dispose()
    {
        base.Dispose();
        _actorDisposables.Dispose();
    }
}
