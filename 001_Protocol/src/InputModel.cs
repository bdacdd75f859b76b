/*
 * Holds the per-character input and reaction state that controllers write and views observe, and
 * defines the small data types carried with it. Three notification styles sit side by side. Some
 * values are plain fields set through the base model's helpers. Others are named OnPropertyChanged
 * calls, where a method's own name ("Dead", "Summon", "Skill01") serves as a one-shot signal. The
 * rest are UniRx properties and commands exposed as observables. Reaction setters such as
 * SetPushBackData fill one reused data object in place and then raise its property name, so
 * listeners read the fresh values from the getter.
 */
using System;
using UniRx;
using UnityEngine;
using Mvc;
using Thinksquirrel.CShake;
using Protocol;

public class InputModel : Mvc.Model
{
    Vector2 _intensity;
    Vector3 _cameraFoward;
    bool _knockDownEnd;
    /// <summary>
    /// The four reaction objects here are created once and mutated by the Set...Data methods.
    /// Replacing one through its property setter swaps the instance that later Set...Data calls
    /// write into.
    /// </summary>
    DamageBackData _damageBackData = new DamageBackData();
    PushBackData _pushBack = new PushBackData();
    KnockDownData _knockDown = new KnockDownData();
    StunData _stunData = new StunData();
    IAttachEffect _attachEffect;
    readonly ReactiveProperty<bool> _uiMode = new ReactiveProperty<bool>(false);
    readonly ReactiveProperty<int> _currentUseSkillNo = new ReactiveProperty<int>();
    readonly ReactiveProperty<int> _currentDefaultAttackIndex = new ReactiveProperty<int>();
    /// <summary>
    /// As a UniRx ReactiveProperty, this replays its current value to new subscribers of
    /// WhenReserveNextSkillInfo. It also skips assignments equal to the current value, judged by
    /// ReserveSkillInfo.Equals.
    /// </summary>
    readonly ReactiveProperty<ReserveSkillInfo> _reserveNextSkillInfo = new ReactiveProperty<ReserveSkillInfo>();
    /// <summary>
    /// Commands keep no state: subscribers hear only Execute calls made after they subscribe.
    /// </summary>
    readonly ReactiveCommand _whenReserveDefaultAttackCancel = new ReactiveCommand();
    readonly ReactiveCommand _whenReserveSkillAndRuneDiskCancel = new ReactiveCommand();

    public event Action<int, bool> DefaultAttackCallBack;
    public event Action<int, bool> SkillResultCallBack;
    public event Action<int, bool> RuneDiskResultCallBack;

    public ReactiveProperty<bool> UIMode
    {
        get { return this._uiMode; }
    }
    public ReactiveProperty<int> CurrentUseSkillNo
    {
        get { return this._currentUseSkillNo; }
    }
    public ReactiveProperty<int> CurrentDefaultAttackIndex
    {
        get { return this._currentDefaultAttackIndex; }
    }
    /// <summary>
    /// Works as a toggle. Reserving the same skill twice (all four fields equal) clears the
    /// reservation to SKILL_TYPE.NONE, and any other value replaces it. The ref argument is only
    /// read.
    /// </summary>
    public void SetReserveNextSkillInfo(ref ReserveSkillInfo reserveNextSkillInfo)
    {
        if (this._reserveNextSkillInfo.Value.Equals(reserveNextSkillInfo))
        {
            this._reserveNextSkillInfo.Value = new ReserveSkillInfo { SkillType = SKILL_TYPE.NONE };
        }
        else
        {
            this._reserveNextSkillInfo.Value = reserveNextSkillInfo;
        }
    }
    public ReserveSkillInfo ReserveNextSkillInfo
    {
        get { return this._reserveNextSkillInfo.Value; }
    }
    public IObservable<ReserveSkillInfo> WhenReserveNextSkillInfo
    {
        get { return this._reserveNextSkillInfo.AsObservable(); }
    }
    public void ReserveDefaultAttackCancel()
    {
        this._whenReserveDefaultAttackCancel.Execute();
    }
    public void ReserveSkillAndRuneDiskCancel()
    {
        this._whenReserveSkillAndRuneDiskCancel.Execute();
    }
    public IObservable<Unit> WhenReserveDefaultAttackCancel
    {
        get { return this._whenReserveDefaultAttackCancel.AsObservable(); }
    }
    public IObservable<Unit> WhenReserveSkillAndRuneDiskCancel
    {
        get { return this._whenReserveSkillAndRuneDiskCancel.AsObservable(); }
    }
    public Vector2 Intensity
    {
        get { return this._intensity; }
        set { SetFieldVector2(ref this._intensity, value); }
    }
    public Vector3 CameraFoward
    {
        get { return this._cameraFoward; }
        set { SetFieldVector3(ref this._cameraFoward, value); }
    }

    /// <summary>
    /// Exposed as the command itself, so any holder can both execute it and subscribe to it.
    /// </summary>
    readonly ReactiveCommand<DelayAnimationData> _delayAnmation = new ReactiveCommand<DelayAnimationData>();
    readonly ReactiveProperty<bool> _battleMode = new ReactiveProperty<bool>();
    public ReactiveCommand<DelayAnimationData> DelayAnmation
    {
        get { return this._delayAnmation; }
    }
    public ReactiveProperty<bool> BattleMode
    {
        get { return this._battleMode; }
    }
    public DamageBackData Damage
    {
        get { return this._damageBackData; }
        set { SetField(ref this._damageBackData, value); }
    }
    /// <summary>
    /// Writes into the existing DamageBackData rather than a new one, so a reference taken earlier
    /// from Damage sees the new values. The notification is raised only after all four fields are
    /// set.
    /// </summary>
    public void SetDamageBackData(Vector3 direction, float speed, float distance, bool isState)
    {
        this._damageBackData.Direction = direction;
        this._damageBackData.Speed = speed;
        this._damageBackData.Distance = distance;
        this._damageBackData.IsState = isState;
        base.OnPropertyChanged(nameof(this.Damage));
    }
    public PushBackData PushBack
    {
        get { return this._pushBack; }
        set { SetField(ref this._pushBack, value); }
    }
    /// <summary>
    /// Same in-place pattern as SetDamageBackData, over the three push-back fields.
    /// </summary>
    public void SetPushBackData(Vector3 direction, float speed, float distance)
    {
        this._pushBack.Direction = direction;
        this._pushBack.Speed = speed;
        this._pushBack.Distance = distance;
        base.OnPropertyChanged(nameof(this.PushBack));
    }
    public KnockDownData KnockDown
    {
        get { return this._knockDown; }
        set { SetField(ref this._knockDown, value); }
    }
    public bool KnockDownEnd
    {
        get { return this._knockDownEnd; }
        set { SetField(ref this._knockDownEnd, value); }
    }
    /// <summary>
    /// KnockDownData inherits Direction, Distance and Speed from PushBackData; Height is the one
    /// extra field written here.
    /// </summary>
    public void SetKnockDownData(Vector3 direction, float speed, float distance, bool height)
    {
        this._knockDown.Direction = direction;
        this._knockDown.Speed = speed;
        this._knockDown.Distance = distance;
        this._knockDown.Height = height;
        base.OnPropertyChanged(nameof(this.KnockDown));
    }
    public StunData Stun
    {
        get { return this._stunData; }
        set { SetField(ref this._stunData, value); }
    }
    /// <summary>
    /// Time and Active are copied as given. One notification named Stun covers both true and false
    /// Active values, so listeners must read Active to tell them apart.
    /// </summary>
    public void SetStunData(Vector3 direction, float speed, float distance, float time, bool active)
    {
        this._stunData.Direction = direction;
        this._stunData.Speed = speed;
        this._stunData.Distance = distance;
        this._stunData.Time = time;
        this._stunData.Active = active;
        base.OnPropertyChanged(nameof(this.Stun));
    }
    readonly ReactiveCommand<int> _playActionHash = new ReactiveCommand<int>();
    /// <summary>
    /// Unlike the commands around it, DefaultAttack is a property: it keeps its last value, and
    /// repeating the same index does not re-notify.
    /// </summary>
    readonly ReactiveProperty<int> _defaultAttack = new ReactiveProperty<int>();
    readonly ReactiveCommand<int> _useSkillIndex = new ReactiveCommand<int>();
    readonly ReactiveCommand<int> _useruneDiskIndex = new ReactiveCommand<int>();
    readonly ReactiveCommand<int> _gesture = new ReactiveCommand<int>();
    readonly ReactiveCommand _whenRevival = new ReactiveCommand();
    readonly ReactiveCommand _whenDead = new ReactiveCommand();

    public ReactiveCommand<int> PlayActionHash
    {
        get { return this._playActionHash; }
    }
    public ReactiveProperty<int> DefaultAttack
    {
        get { return this._defaultAttack; }
    }
    public ReactiveCommand<int> UseSkillIndex
    {
        get { return this._useSkillIndex; }
    }
    public ReactiveCommand<int> UseRuneDiskIndex
    {
        get { return this._useruneDiskIndex; }
    }
    /// <summary>
    /// Gestures go out through a command, so the same index can be sent repeatedly and each call
    /// reaches current subscribers.
    /// </summary>
    public void SetGesture(int gestureIndex)
    {
        this._gesture.Execute(gestureIndex);
    }
    public IObservable<int> WhenGesture
    {
        get{ return this._gesture.AsObservable(); }
    }

    bool _observerMode;
    public bool ObserverMode
    {
        get { return this._observerMode; }
        set { SetField(ref this._observerMode, value); }
    }
    public IObservable<Unit> WhenRevival
    {
        get { return this._whenRevival.AsObservable(); }
    }
    public IObservable<Unit> WhenDead
    {
        get { return this._whenDead.AsObservable(); }
    }
    /// <summary>
    /// Attention, Summon, Opening and FlashDamage carry no data; the property-changed name itself
    /// is the signal.
    /// </summary>
    public void Attention()
    {
        base.OnPropertyChanged(nameof(this.Attention));
    }
    /// <summary>
    /// Fires the observable first, then the named notification; Revival keeps the same order.
    /// </summary>
    public void Dead()
    {
        this._whenDead.Execute();
        base.OnPropertyChanged(nameof(this.Dead));
    }
    public void Revival()
    {
        this._whenRevival.Execute();
        base.OnPropertyChanged(nameof(this.Revival));
    }
    public void Summon()
    {
        base.OnPropertyChanged(nameof(this.Summon));
    }
    /// <summary>
    /// Maps slots 1 to 3 onto the names Skill01 to Skill03, so 2 raises "Skill02". Any other index,
    /// including 0, raises nothing.
    /// </summary>
    public void UseSkill(int skillIndex)
    {
        switch (skillIndex)
        {
            case 1: base.OnPropertyChanged("Skill01"); break;
            case 2: base.OnPropertyChanged("Skill02"); break;
            case 3: base.OnPropertyChanged("Skill03"); break;
        }
    }
    public void Opening()
    {
        base.OnPropertyChanged(nameof(this.Opening));
    }
    /// <summary>
    /// Each On...Result method forwards to its event only when a handler is attached. With no
    /// handler the result is dropped.
    /// </summary>
    public void OnDefaultAttackResult(int index, bool sucess)
    {
        if (this.DefaultAttackCallBack != null)
        {
            this.DefaultAttackCallBack.Invoke(index, sucess);
        }
    }
    public void OnSkillResult(int index, bool sucess)
    {
        if (this.SkillResultCallBack != null)
        {
            this.SkillResultCallBack.Invoke(index, sucess);
        }
    }
    public void OnRuneDiskResult(int index, bool sucess)
    {
        if (this.RuneDiskResultCallBack != null)
        {
            this.RuneDiskResultCallBack.Invoke(index, sucess);
        }
    }
    /// <summary>
    /// Shared, publicly writable shake settings. Both shake methods overwrite them, and listeners
    /// read them when CameraShake or CameraShakeDetail is raised.
    /// </summary>
    public CameraShakeData CameraShakeData = new CameraShakeData();
    /// <summary>
    /// Overwrites only the count, amount and distance. ShakeType, RotationAmount, Speed, Decay and
    /// the rest keep whatever the previous call left in them.
    /// </summary>
    public void CameraShake(int vibration, Vector3 direction, float distance)
    {
        this.CameraShakeData.NumberOfShakes = vibration;
        this.CameraShakeData.ShakeAmount    = direction;
        this.CameraShakeData.Distance       = distance;
        base.OnPropertyChanged(nameof(this.CameraShake));
    }
    /// <summary>
    /// Copies every setting except DampingDistance and DampingCurve, then scales the three
    /// magnitudes by dampingRate. For example, Distance 10 with dampingRate 0.5 becomes 5, and
    /// ShakeAmount (2,0,0) becomes (1,0,0). NumberOfShakes, Speed and Decay are not scaled.
    /// </summary>
    public void CameraShakeDetail(CameraShakeData cameraShakeData, float dampingRate)
    {
        this.CameraShakeData.ShakeType = cameraShakeData.ShakeType;
        this.CameraShakeData.NumberOfShakes = cameraShakeData.NumberOfShakes;
        this.CameraShakeData.ShakeAmount = cameraShakeData.ShakeAmount;
        this.CameraShakeData.Distance = cameraShakeData.Distance;
        this.CameraShakeData.RotationAmount = cameraShakeData.RotationAmount;
        this.CameraShakeData.Speed = cameraShakeData.Speed;
        this.CameraShakeData.Decay = cameraShakeData.Decay;
        this.CameraShakeData.UIShakeModifier = cameraShakeData.UIShakeModifier;
        this.CameraShakeData.MultiplyByTimeScale = cameraShakeData.MultiplyByTimeScale;
        this.CameraShakeData.ShakeAmount *= dampingRate;
        this.CameraShakeData.Distance *= dampingRate;
        this.CameraShakeData.RotationAmount *= dampingRate;
        base.OnPropertyChanged(nameof(this.CameraShakeDetail));
    }

    readonly ReactiveCommand<HitAttachEffect> _whenHitEffect = new ReactiveCommand<HitAttachEffect>();
    /// <summary>
    /// Passes the struct straight to subscribers of WhenHitEffect. Nothing is stored, so a
    /// subscriber added later never sees it.
    /// </summary>
    public void SetHitAttachEffect(ref HitAttachEffect hitAttachEffect)
    {
        this._whenHitEffect.Execute(hitAttachEffect);
    }
    public IObservable<HitAttachEffect> WhenHitEffect
    {
        get { return this._whenHitEffect; }
    }
    public void FlashDamage()
    {
        base.OnPropertyChanged(nameof(this.FlashDamage));
    }
    /// <summary>
    /// This setter and StateExitNameHash raise their notification on every assignment, even when
    /// the same value is assigned again.
    /// </summary>
    public IAttachEffect AttachEffect
    {
        get { return this._attachEffect; }
        set
        {
            this._attachEffect = value;
            base.OnPropertyChanged(nameof(this.AttachEffect));
        }
    }
    int _stateExitNameHash;
    public int StateExitNameHash
    {
        get { return this._stateExitNameHash; }
        set
        {
            this._stateExitNameHash = value;
            base.OnPropertyChanged(nameof(this.StateExitNameHash));
        }
    }
    
    /// <summary>
    /// Exposed as the command itself; the long payload is delivered only to subscribers present
    /// when it is executed.
    /// </summary>
    readonly ReactiveCommand<long> _whenChaseDefaultAttackFirst = new ReactiveCommand<long>();
    public ReactiveCommand<long> WhenChaseDefaultAttackFirst
    {
        get { return this._whenChaseDefaultAttackFirst; }
    }
    /// <summary>
    /// WhenTargetQuid and TargetQuid expose the same property, and a new subscriber first receives
    /// the current value.
    /// </summary>
    readonly ReactiveProperty<long> _targetQuid = new ReactiveProperty<long>();
    public IObservable<long> WhenTargetQuid()
    {
        return this._targetQuid.AsObservable();
    }
    public ReactiveProperty<long> TargetQuid
    {
        get { return this._targetQuid; }
    }
    /// <summary>
    /// These four zone properties are independent and none is set in this class. Reassigning the
    /// same Data does not notify, and a new subscriber receives the current value.
    /// </summary>
    readonly ReactiveProperty<DefSpawnPointBase.Data> _insideInstanceZone = new ReactiveProperty<DefSpawnPointBase.Data>();
    readonly ReactiveProperty<DefSpawnPointBase.Data> _outsideInstanceZone = new ReactiveProperty<DefSpawnPointBase.Data>();
    public ReactiveProperty<DefSpawnPointBase.Data> InsideInstanceZone
    {
        get { return this._insideInstanceZone; }
    }
    public ReactiveProperty<DefSpawnPointBase.Data> OutsideInstanceZone
    {
        get { return this._outsideInstanceZone; }
    }

    readonly ReactiveProperty<DefSpawnPointBase.Data> _enterInstanceZone = new ReactiveProperty<DefSpawnPointBase.Data>();
    readonly ReactiveProperty<DefSpawnPointBase.Data> _leaveInstanceZone = new ReactiveProperty<DefSpawnPointBase.Data>();
    public ReactiveProperty<DefSpawnPointBase.Data> EnterInstanceZone
    {
        get { return this._enterInstanceZone; }
    }
    public ReactiveProperty<DefSpawnPointBase.Data> LeaveInstanceZone
    {
        get { return this._leaveInstanceZone; }
    }
}

/// <summary>
/// Equality over all four fields drives both the toggle in SetReserveNextSkillInfo and the
/// ReactiveProperty duplicate check.
/// </summary>
public struct ReserveSkillInfo : IEquatable<ReserveSkillInfo>
{
    public SKILL_TYPE SkillType;
    public int SlotIndex;
    public int MotionIndex;
    public int SkillNo;
    public bool Equals(ReserveSkillInfo other)
    {
        return SkillType == other.SkillType && SlotIndex == other.SlotIndex && MotionIndex == other.MotionIndex && SkillNo == other.SkillNo;
    }
    public override bool Equals(object obj)
    {
        return obj is ReserveSkillInfo && Equals((ReserveSkillInfo)obj);
    }
    /// <summary>
    /// Hashing on SkillNo alone stays consistent with Equals, since equal values always share
    /// SkillNo.
    /// </summary>
    public override int GetHashCode()
    {
        return SkillNo.GetHashCode();
    }
}

[Serializable]
public class CameraShakeData
{
    public CameraShake.ShakeType ShakeType;
    public int NumberOfShakes;
    public Vector3 ShakeAmount;
    public float Distance;
    public Vector3 RotationAmount;
    public float Speed;
    public float Decay;
    public float UIShakeModifier;
    public bool MultiplyByTimeScale;
    public float DampingDistance;
    /// <summary>
    /// The default curve is flat at 1 from time 0 to time 1.
    /// </summary>
    public AnimationCurve DampingCurve = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 1.0f);
}

public class PushBackData
{
    public Vector3 Direction;
    public float Distance;
    public float Speed;
}

/// <summary>
/// Knock-down reuses the push-back fields and adds the Height flag.
/// </summary>
public class KnockDownData : PushBackData
{
    public bool Height;
}

public class StunData
{
    public Vector3 Direction;
    public float Distance;
    public float Speed;
    public float Time;
    public bool Active;
}

public class DamageBackData
{
    public Vector3 Direction;
    public float Distance;
    public float Speed;
    public bool IsState;
}
