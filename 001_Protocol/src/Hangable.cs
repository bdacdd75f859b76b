/*
 * Tracks whether an actor is held ("hung") by another actor, identified by that actor's quid, and
 * publishes the current HangState to subscribers. Hang stores the holder's quid and state, Unhang
 * resets the quid to zero and publishes Available, and IsHang only tests the quid against zero.
 * SetKnockDownData passes a horizontal push direction to the InputModel, then releases the hang
 * and calls Dead. When the actor terminates, subscriptions are disposed and, if still held, the
 * holding actor is asked to release the stored hang index. The static Null instance ignores every
 * call and always reports not hung.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Actor 系のアビリティなどでキャンセル行動ができないようにするなど・・
/// </summary>
public class Hangable : IHangable {
    /// <summary>
    /// Shared do-nothing instance: its HangState completes without emitting, and IsHang is always
    /// false.
    /// </summary>
    static public IHangable Null = new NullHangable();
    class NullHangable : IHangable {
        public IObservable<HangState> HangState { get { return Observable.Empty<HangState>(); } }
        public bool IsHang() {
            return false;
        }

        public void Hang(long quid, HangIndex hangIndex, HangState hangState) {
        }

        public void Hang(long quid, HangState hangState) {
        }

        public void Unhang() {
        }

        public void Dead() {
        }

        public void SetKnockDownData(Vector3 actorPos, float speed, float distance, bool height) {
        }
    }

    private long _hangQuid;
    private HangIndex _hangIndex;
    private readonly IActorResources _actorResources;
    private readonly InputModel _inputModel;
    private readonly IUnityModel _unityModel;
    private readonly ReactiveProperty<HangState> _hangState
        = new ReactiveProperty<HangState>();
    private readonly CompositeDisposable _disposables
        = new CompositeDisposable();

    public Hangable(IActorResources actorResources, InputModel inputModel, IUnityModel unityModel, ActorModel actorModel) {
        _actorResources = actorResources;
        _inputModel = inputModel;
        _unityModel = unityModel;
        actorModel.WhenTerminate().Subscribe(_ => Terminate()).AddTo(_disposables);
    }

    /// <summary>スキルを行使できるか（ハング状態の設定に応じたものになる）</summary>
    public IObservable<HangState> HangState { get { return _hangState; } }

    /// <summary>ハング状態であればtrue</summary>
    public bool IsHang() {
        // Zero is the "not hung" marker, so a Hang call with quid 0 still counts as not hung.
        return _hangQuid != 0;
    }

    /// <summary>ハング状態のScriptから対象を指定してハング状態にする</summary>
    public void Hang(long quid, HangIndex hangIndex, HangState hangState) {
        Hang(quid, hangState);
        // The index is assigned after the state is published, so HangState subscribers run before
        // _hangIndex changes.
        _hangIndex = hangIndex;
    }

    /// <summary>ハング状態のスロットをセットする</summary>
    public void Hang(long quid, HangState hangState) {
        // This overload leaves _hangIndex at whatever value an earlier three-argument call set.
        _hangQuid = quid;
        _hangState.Value = hangState;
    }

    /// <summary>ハング状態のスロットをリセットする</summary>
    public void Unhang() {
        _hangQuid = 0;
        // Unhang keeps the old _hangIndex; it is only read while the quid is non-zero.
        _hangState.Value = global::HangState.Available;
    }

    public void Dead() {
        _inputModel.Dead();
    }

    public void SetKnockDownData(Vector3 actorPos, float speed, float distance, bool height) {
        // The vector points from the source to this actor, with y zeroed before normalizing. For
        // example, actor (3,2,4) and source (0,0,0) give (3,0,4), which becomes (0.6,0,0.8).
        var forward = _unityModel.MoveableModel.Position - actorPos;
        forward.y = 0;
        forward.Normalize();
        _inputModel.SetKnockDownData(forward, speed, distance, height);
        // The hang is released before Dead is called, so IsHang is already false at that point.
        Unhang();
        Dead();
    }

    private void Terminate() {
        _disposables.Dispose();
        RemoveSelfFromTakeHangActor();
    }

    private void RemoveSelfFromTakeHangActor() {
        IActor takeHangActor;
        // Release is only requested while still hung and when the holder is found; holders that
        // are not ITakeHangable are skipped.
        if (_hangQuid != 0 && _actorResources.TryFind(_hangQuid, out takeHangActor)) {
            var takeHangable = takeHangActor as ITakeHangable;
            if (takeHangable != null) {
                takeHangable.TakeUnhang(_hangIndex);
            }
        }
    }
}
