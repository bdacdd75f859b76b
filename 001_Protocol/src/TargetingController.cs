/*
 * Resolves skill hits and target switching for one actor. Each hit event from the model's
 * animation trigger runs HitTargetArea for the skill currently in use. HitTargetArea builds a box,
 * circle or fan detection shape from the skill table at the actor's movement destination, sorts
 * what it finds, and filters it by target type and state. It then applies delay animation, flash,
 * element-based hit prefabs and bone shake to each accepted target, plus camera shake for the main
 * actor. A change-target request picks the next enemy within range into TargetingModel.TargetQuid,
 * and the main actor forwards every TargetQuid value to the server. All subscriptions live in one
 * CompositeDisposable that is released when the actor terminates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Bundle;
using UniRx;
using Protocol;

/// <summary>
/// 스킬 타격 범위 내의 대상을 찾아 적중 처리하고, 타겟 변경 요청 시 다음 타겟을 선택한다.
/// </summary>
public class TargetingController : IActorController
{
    private readonly ActorModel _actorModel;
    private readonly IActor _actor;
    private readonly IUnit _unit;
    private readonly InputModel _inputModel;
    private readonly IUnityModel _unityModel;
    private readonly TargetingModel _targetingModel;
    private readonly SoulWeaponStateModel _soulWeaponStateModel;
    private readonly IService _prefabService;
    private readonly IMessageDispatcher _messageDispatcher;
    private readonly IActorResources _actorResources;
    /// <summary>
    /// Combines the Monster, NetPlayer and MainPlayer layers into one bit mask for every detection
    /// shape built here. NameToLayer returns -1 for an unknown name, and C# masks the shift count,
    /// so 1 &lt;&lt; -1 sets bit 31.
    /// </summary>
    private readonly int TARGETING_LAYER_MASK = (1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("NetPlayer") | 1 << LayerMask.NameToLayer("MainPlayer"));
    private readonly DefClassTable _defClass;
    private readonly DefItem.SoulWeapon _defItemSoulWeapon;
    private readonly DefSkillTable _defSkillTable;
    private readonly DefAttachSkillEffect _defAttachSkillEffect;
    /// <summary>
    /// Set once in the constructor and true only for the main actor. It decides whether target
    /// changes are sent as packets.
    /// </summary>
    private bool _enableSendPacket;
    /// <summary>
    /// Prefix that ProcessHitEffect joins with the asset names from ElementAdjust, for example the
    /// prefix followed by "attach_hit_fire".
    /// </summary>
    public static readonly string ElementAdjustAssetBundlePATH = "common/effect01/";

    //서로간 속성상성에 의해 나오는 AssetBundle이 정해져 있다.
    private readonly static Dictionary<Tuple<ELEMENT_TYPE, ELEMENT_TYPE>, Tuple<string, string>> ElementAdjust = new Dictionary<Tuple<ELEMENT_TYPE, ELEMENT_TYPE>, Tuple<string, string>>()
    {
        { new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.NONE)     ,new Tuple<string,string>("attach_hit_normal","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.FIRE)     ,new Tuple<string,string>("attach_hit_normal","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.WATER)    ,new Tuple<string,string>("attach_hit_normal","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.TREE)     ,new Tuple<string,string>("attach_hit_normal","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.LIGHT)    ,new Tuple<string,string>("attach_hit_normal","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.NONE,ELEMENT_TYPE.DARK)     ,new Tuple<string,string>("attach_hit_normal","") }

        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.NONE)     ,new Tuple<string,string>("attach_hit_fire","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.FIRE)     ,new Tuple<string,string>("attach_hit_fire","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.WATER)    ,new Tuple<string,string>("attach_hit_fire","attach_shield_water") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.TREE)     ,new Tuple<string,string>("attach_hit_fire","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.LIGHT)    ,new Tuple<string,string>("attach_hit_fire","attach_shield_light") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.FIRE,ELEMENT_TYPE.DARK)     ,new Tuple<string,string>("attach_hit_fire","attach_shield_dark") }

        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.NONE)    ,new Tuple<string,string>("attach_hit_water","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.FIRE)    ,new Tuple<string,string>("attach_hit_water","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.WATER)   ,new Tuple<string,string>("attach_hit_water","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.TREE)    ,new Tuple<string,string>("attach_hit_water","attach_shield_tree") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.LIGHT)   ,new Tuple<string,string>("attach_hit_water","attach_shield_light") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.WATER,ELEMENT_TYPE.DARK)    ,new Tuple<string,string>("attach_hit_water","attach_shield_dark") }

        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.NONE)     ,new Tuple<string,string>("attach_hit_tree","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.FIRE)     ,new Tuple<string,string>("attach_hit_tree","attach_shield_fire") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.WATER)    ,new Tuple<string,string>("attach_hit_tree","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.TREE)     ,new Tuple<string,string>("attach_hit_tree","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.LIGHT)    ,new Tuple<string,string>("attach_hit_tree","attach_shield_light") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.TREE,ELEMENT_TYPE.DARK)     ,new Tuple<string,string>("attach_hit_tree","attach_shield_dark") }

        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.NONE)    ,new Tuple<string,string>("attach_hit_light","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.FIRE)    ,new Tuple<string,string>("attach_hit_light","attach_shield_fire") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.WATER)   ,new Tuple<string,string>("attach_hit_light","attach_shield_water") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.TREE)    ,new Tuple<string,string>("attach_hit_light","attach_shield_tree") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.LIGHT)   ,new Tuple<string,string>("attach_hit_light","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.LIGHT,ELEMENT_TYPE.DARK)    ,new Tuple<string,string>("attach_hit_light","") }

        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.NONE)     ,new Tuple<string,string>("attach_hit_dark","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.FIRE)     ,new Tuple<string,string>("attach_hit_dark","attach_shield_fire") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.WATER)    ,new Tuple<string,string>("attach_hit_dark","attach_shield_water") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.TREE)     ,new Tuple<string,string>("attach_hit_dark","attach_shield_tree") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.LIGHT)    ,new Tuple<string,string>("attach_hit_dark","") }
        ,{ new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(ELEMENT_TYPE.DARK,ELEMENT_TYPE.DARK)     ,new Tuple<string,string>("attach_hit_dark","") }
    };

    /// <summary>
    /// Holds every subscription made in the constructor, so that a single Dispose in Terminate
    /// stops all of them together.
    /// </summary>
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public TargetingController(
          DefClassTable defClass
        , DefItem.SoulWeapon defItemSoulWeapon
        , DefSkillTable defSkillTable
        , DefAttachSkillEffect defAttachSkillEffect
        , IService prefabService
        , IMessageDispatcher messageDispatcher
        , IActorResources actorResources
        , ActorModel actorModel
        , IActor actor
        , IUnityModel unityModel
        , IUnit unit
        , InputModel inputModel
        , TargetingModel targetingModel
        , GlobalConfig globalConfig)
    {
        this._defClass = defClass;
        this._defItemSoulWeapon = defItemSoulWeapon;
        this._defSkillTable = defSkillTable;
        this._defAttachSkillEffect = defAttachSkillEffect;
        this._messageDispatcher = messageDispatcher;
        this._prefabService = prefabService;
        this._actorResources = actorResources;
        this._actorModel = actorModel;
        // Terminate runs once the actor model reports termination. It unhooks the hit handler and
        // disposes this subscription along with the others.
        this._actorModel.WhenTerminate().Subscribe(_ =>
        {
            Terminate();
        }).AddTo(this._disposables);

        this._unityModel = unityModel;
        // The Will/Did pair moves onDoHit from the outgoing GameObject's AnimEventTrigger to the
        // incoming one. Hit events then follow model swaps, and the old trigger no longer calls
        // into this controller.
        this._unityModel.WillChangeGameObject().Subscribe(OnWillChangeUnityModel).AddTo(this._disposables);
        this._unityModel.DidChangeGameObject().Subscribe(OnDidChangeGameObject).AddTo(this._disposables);

        this._actor = actor;
        this._unit = unit;
        this._soulWeaponStateModel = this._unit.SoulWeaponStateModel;
        this._inputModel = inputModel;
        this._targetingModel = targetingModel;
        // Only the main actor's controller reports its target selection to the server.
        this._enableSendPacket = actorModel.ActorType == ActorType.MAIN_ACTOR;

        // Each change-target request runs OnChangeTarget, which writes the newly chosen quid back
        // into TargetQuid.
        this._targetingModel.WhenRequestChangeTarget.Subscribe(_ => OnChangeTarget()).AddTo(this._disposables);

        if (this._enableSendPacket == true)
        {
            // Every value written to TargetQuid, including writes made by OnChangeTarget, is sent
            // through SendTargetChange.
            this._targetingModel.TargetQuid.Subscribe(SendTargetChange).AddTo(this._disposables);
        }
    }

    /// <summary>
    /// Intentionally empty, because all wiring happens in the constructor.
    /// </summary>
    public void Initialize(IActor actor)
    {
    }

    private void OnWillChangeUnityModel(IUnityModel uModel)
    {
        // With no previous model there is no trigger to unhook.
        if (uModel.IsNull())
        {
            return;
        }
        var animTrigger = uModel.AnimEventTrigger;
        if (animTrigger.IsValid())
        {
            animTrigger.onDoHit -= onDoHit;
        }
    }

    private void OnDidChangeGameObject(IUnityModel uModel)
    {
        // Subscribes the hit handler on the new model's trigger. A model without a valid trigger
        // raises no hit events for this controller.
        var animTrigger = uModel.AnimEventTrigger;
        if (animTrigger.IsValid())
        {
            animTrigger.onDoHit += onDoHit;
        }
    }

    /// <summary>
    /// Looks the trigger up with GetComponentInChildren instead of through the AnimEventTrigger
    /// property, unhooks onDoHit, and then disposes every subscription, so no further events reach
    /// this instance.
    /// </summary>
    private void Terminate()
    {
        if (this._unityModel.GameObject != null)
        {
            var animTrigger = this._unityModel.GameObject.GetComponentInChildren<AnimationEventTrigger>();

            if (null != animTrigger)
            {
                animTrigger.onDoHit -= onDoHit;
            }
        }

        this._disposables.Dispose();
    }

    /// <summary>
    /// 전투 가능한 상태인가 체크한다.
    /// 살아있고 movable 속성등을 가져야 한다.
    /// </summary> 
    public bool IsFightableState(ref IUnit targetUnit)
    {
        // A dead unit can never be fought.
        var check = !targetUnit.IsDead;
        if (check == true)
        {
            for (short abilNo = 6000; 6000 > abilNo; abilNo++)
            {
                if (0 < targetUnit.Abilities.Get((ABIL_TYPE)abilNo))
                {
                    check = false;
                    break;
                }
            }
        }
        return check;
    }

    /// <summary> 
    /// 현재 사용하는 스킬의 정보를 확인. 스킬정보에 나와있는 타겟 타입에 따라서 범위 내의 대상들에게 데미지 및 기타 연출들을 계산하고 수행한다.
    /// </summary>
    public void HitTargetArea(int skillNo, AnimationEvent e)
    {
        // Stops when the skill number has no table entry, for example when CurrentUseSkillNo holds
        // a value missing from DefSkillTable.
        DefSkillTable.Skill.Data skillData = this._defSkillTable.FindData(skillNo);
        if (skillData == null)
        {
            Debug.LogError("HitTargetArea skillData == null : " + skillNo);
            return;
        }
        if (this._unityModel == null || this._unityModel.GameObject == null)
        {
            Debug.LogError("HitTargetArea _unityModel.GameObject == null");
            return;
        }
        if (this._unityModel.MoveableModel == null)
        {
            Debug.LogError("HitTargetArea _unityModel.MoveableModel == null");
            return;
        }
        // Observer actors never resolve hits.
        if (Equals(this._actorModel.ActorType, ActorType.OBSERVER_ACTOR))
        {
            return;
        } 

        Transform referencePoint = null;

        switch (skillData.TargetReferencePoint)
        {
            case TARGET_TYPE.SELF:
                referencePoint = this._unityModel.GameObject.transform;
                break;
            case TARGET_TYPE.ENEMY:
                IActor target = this._actorResources.Find(this._targetingModel.TargetQuid.Value);
                if (target == null)
                {
                    referencePoint = this._unityModel.GameObject.transform;
                }
                break;
        }

        Transform myTransform = this._unityModel.GameObject.transform;

        // Saves the real pose, because detection runs from the movement destination. Both normal
        // exits below put this pose back.
        Vector3 prevPos = myTransform.position;
        Quaternion prevRot = myTransform.rotation;

        // Detection is anchored on MoveableModel's destination position and yaw rather than on the
        // pose currently rendered.
        myTransform.position = this._unityModel.MoveableModel.DestPosition;
        myTransform.rotation = Quaternion.Euler(0, this._unityModel.MoveableModel.DestRotationY, 0);

        DetectionParamBase detectionParam = null;

        // HitType selects the detection shape. The meaning of HitArg1 to HitArg3 differs by shape,
        // as shown in GetDetectionParam.
        bool success = this.GetDetectionParam(myTransform, skillData.HitType, skillData.Offset, skillData.HitArg1, skillData.HitArg2, skillData.HitArg3, out detectionParam);

        if (success == false)
        {
            Debug.LogError("HitTargetArea DetectionParam is invalid :" + skillData.HitType);
            return;
        }

        Vector3 attackerForward = myTransform.forward;
        Vector3 directionSide = Vector3.zero;
        directionSide.x = attackerForward.z;
        directionSide.z = -attackerForward.x;
        // Forward is flattened to the ground plane and renormalised. It serves as the default
        // camera shake direction later on.
        attackerForward.y = 0;
        attackerForward.Normalize();

        //딜레이 애니메이션 정보
        DelayAnimationData delayAnim;
        // Delay animation is enabled whenever HitDelayAnimationTime is non-zero. For example, 0.2
        // gives an interval of 0.2 at animation speed 0.1, and 0 disables it.
        delayAnim.UseDelayAnimation = !(0.0f == skillData.HitDelayAnimationTime);
        delayAnim.AnimSpeed = 0.1f;
        delayAnim.IntervalTime = skillData.HitDelayAnimationTime;

        //타격에 적중된 대상의 수
        int hitCount = 0;

        /// <summary>
        /// 타격범위내의 대상이 탐색되었다.
        /// 우선순위에 의해 정렬된 대상들에 대해 적중 여부를 판단하며,
        /// TargetCount까지 데미지를 받게 된다.
        /// </summary>
        List<Transform> result = null;
        // Fills result with the transforms inside the shape. A null result means nothing was
        // found, and the method only restores the pose.
        AttackDetector.Detection(detectionParam, ref result);
        if (result != null)
        {
            // The sort is given the attacker position and the current target quid. The loop visits
            // candidates in that order, so the TargetCount cap keeps the earliest ones.
            PriorityCompare priority = new PriorityCompare();
            priority.AttackerPos = myTransform.position;
            priority.PriorityQuid = this._targetingModel.TargetQuid.Value;
            result.Sort(priority);

            TARGET_TYPE targetType = skillData.TargetType;
            // This is the base cap on targets damaged by one hit event.
            byte targetCnt = skillData.TargetCount;

            //추가수법에 의해 타켓수가 증가된다.
            var soulWeaponAbil = this._defSkillTable.FindSoulWeaponLevelUpData(skillNo, (short)this._soulWeaponStateModel.SelectSoulWeaponLevel);
            // Level-up data is keyed by skill and by the selected soul weapon level. For example,
            // a base TargetCount of 3 plus an Addtive_TargetCount of 2 lets five targets be hit.
            if (soulWeaponAbil != null)
            {
                targetCnt += soulWeaponAbil.Addtive_TargetCount;
            }

            foreach (var res in result)
            {
                //지정된 타겟 수 만큼 체크되면 브레이크
                if (hitCount >= targetCnt)
                {
                    break;
                }
                if (res == null)
                {
                    continue;
                }
                // Colliders without an ActorIdentifier are not actors and are skipped.
                var actorID = res.gameObject.GetComponent<ActorIdentifier>();

                IUnit targetUnit = null;
                if (null != actorID)
                {
                    targetUnit = actorID.Resolve<IUnit>();
                }
                else
                {
                    continue;//액터 아이디가 없으면 패스
                }

                /* 타겟타입 체크
                 * "C_ALLY" 아군
                 * "C_SELF" 자신
                 * "C_ENEMY" 적 
                 */
                if (targetUnit == null)
                {
                    continue;
                }
                var targetActor = actorID.Resolve<IActor>();
                // The ALLY, SELF and ENEMY cases reject units that don't match. NONE rejects
                // everything, and any other value lets the unit through.
                switch (targetType)
                {
                    case TARGET_TYPE.ALLY:
                        if (this._unit.IsEnemy(targetUnit) == true)
                        {
                            continue;
                        }
                        break;
                    case TARGET_TYPE.SELF:
                        if (Equals(targetUnit, this._unit) == false)
                        {
                            continue;
                        }
                        break;
                    case TARGET_TYPE.ENEMY:
                        if (this._unit.IsEnemy(targetUnit) == false)
                        {
                            continue;
                        }
                        break;
                    case TARGET_TYPE.NONE:
                        continue;
                }
                // Observers are excluded even when their relation matches.
                if (targetActor.ActorType == ActorType.OBSERVER_ACTOR)
                {
                    continue;
                }
                if (this.IsFightableState(ref targetUnit) == false)
                {
                    continue;
                }
                //방향 체크
                Vector3 targetDir = targetActor.Model.MoveableModel.Position - this._unityModel.MoveableModel.DestPosition;
                targetDir.y = 0;
                targetDir.Normalize();

                // The target is slowed with the same delay data that the attacker later receives.
                ProcessDelayAnim(targetActor, ref delayAnim);

                targetActor.InputModel.FlashDamage();

                // Hit prefabs load asynchronously, so OnLoadedHitPrefab applies them after this
                // loop has returned.
                this.ProcessHitEffect(targetActor, skillNo);
                // The animation event's float parameter is passed as the attack side: 1 means
                // right, -1 means left, and anything else means straight on.
                ProcessDamageBoneShake(myTransform, res, e.floatParameter);

                hitCount++;
            }
            // Attacker-side feedback runs only when at least one target was actually hit.
            if (0 < hitCount)
            {
                if (delayAnim.UseDelayAnimation == true)
                {
                    // The attacker also plays the delay animation, so both sides pause together.
                    this._inputModel.DelayAnmation.Execute(delayAnim);
                }
                if (Equals(this._actorModel.ActorType, ActorType.MAIN_ACTOR))
                {
                    Vector3 shakeDir = attackerForward;
                    // Cross(Up, Forward) in Unity's left-handed frame points to the actor's right.
                    // With an up of (0,1,0) and a forward of (0,0,1), it gives (1,0,0). A value of
                    // -1 flips this to the left.
                    if (e.floatParameter == 1)
                    {
                        shakeDir = Vector3.Cross(this._unityModel.MoveableModel.Up, this._unityModel.MoveableModel.Forward);
                    }
                    else if (e.floatParameter == -1)
                    {
                        shakeDir = -Vector3.Cross(this._unityModel.MoveableModel.Up, this._unityModel.MoveableModel.Forward);
                    }
                    // Active skills shake the camera with arguments 4 and 0.25f, and all other
                    // skill types use 2 and 0.1f.
                    if (skillData.Skill_Type == SKILL_TYPE.ACTIVE)
                    {
                        this._inputModel.CameraShake(4, shakeDir, 0.25f);
                    }
                    else
                    {
                        this._inputModel.CameraShake(2, shakeDir, 0.1f);
                    }
                }

                // Restores the saved pose before the early return, so the actor's rendered
                // transform is left unchanged.
                myTransform.position = prevPos;
                myTransform.rotation = prevRot;
                return;
            }
        }

        myTransform.position = prevPos;
        myTransform.rotation = prevRot;
    }

    /// <summary> 
    /// 애니메이션 타격 이벤트 발생 시 현재 사용중인 스킬로 타격 처리한다.
    /// </summary>
    public void onDoHit(AnimationEvent e)
    {
        // Reads the skill number at event time, so the hit belongs to whichever skill is current
        // when the animation fires.
        this.HitTargetArea(this._inputModel.CurrentUseSkillNo.Value, e);
    }

    /// <summary>
    /// Converts the skill offset from the actor's local frame into a displacement. z runs along the
    /// flattened forward, x along the side vector and y along world up. The result is passed as
    /// detectPos, with the actor transform as center.
    /// </summary>
    private bool GetDetectionParam(Transform actorTransform, HitType hitType, Vector3 offset, float hitArg1, float hitArg2, float hitArg3, out DetectionParamBase param)
    {
        Vector3 attackerForward = actorTransform.forward;
        Vector3 directionSide = Vector3.zero;
        {
            // The side vector (f.z, 0, -f.x) is taken before flattening, and it is forward rotated
            // a quarter turn to the right. A forward of (0,0,1) gives (1,0,0).
            directionSide.x = attackerForward.z;
            directionSide.z = -attackerForward.x;
            attackerForward.y = 0;
            attackerForward.Normalize();

            // Example: with a forward of (0,0,1) and an offset of (1,0.5,2), targetPos is
            // (1,0.5,2), two units ahead, one to the right and half a unit up.
            var targetPos = attackerForward * offset.z + directionSide * offset.x + Vector3.up * offset.y;
            switch (hitType)
            {
                // For a box, HitArg1 is the width, HitArg2 the depth and HitArg3 the rotation.
                case HitType.BOX:
                    {
                        param = new BoxDetectionParam()
                        {
                            center = actorTransform,
                            detectPos = targetPos,
                            layerMask = this.TARGETING_LAYER_MASK,
                            width = hitArg1,
                            depth = hitArg2,
                            rotation = hitArg3,
                        };
                    }
                    return true;
                // For a circle, only HitArg1 is used, as the radius.
                case HitType.CIRCLE:
                    {
                        param = new CircleDetectionParam()
                        {
                            center = actorTransform,
                            detectPos = targetPos,
                            layerMask = this.TARGETING_LAYER_MASK,
                            radius = hitArg1,
                        };
                    }
                    return true;
                // For a fan, HitArg1 is the angle, HitArg2 the size and HitArg3 the rotation.
                case HitType.FAN:
                    {
                        param = new FanDetectionParam()
                        {
                            center = actorTransform,
                            detectPos = targetPos,
                            layerMask = this.TARGETING_LAYER_MASK,
                            rotation = hitArg3,
                            detectionAngle = hitArg1,
                            size = hitArg2,
                        };
                    }
                    return true;
            }
        }

        // Any other HitType leaves param null and reports failure to the caller.
        param = null;
        return false;
    }

    private static void ProcessDelayAnim(IActor targetActor, ref DelayAnimationData delayAnim)
    {
        if (delayAnim.UseDelayAnimation == true)
        {
            targetActor.InputModel.DelayAnmation.Execute(delayAnim);
        }
    }

    /// <summary>
    /// Looks up the attacker's and the target's elements and loads the prefabs listed for that
    /// pair. For example, a FIRE attacker against a WATER target loads "attach_hit_fire" and then
    /// "attach_shield_water".
    /// </summary>
    private void ProcessHitEffect(IActor targetActor, int skillNo)
    {
        //서로간의 속성상성기반 이펙트 처리
        var elementType = this.GetElementType(this._unit, skillNo);
        // The target's element comes from its own soul weapon, or from its monster class when it
        // has none.
        var targetType = this.GetElementType(targetActor.ActorUnit, 0);
        Tuple<string, string> adjustBundlePath;
        // The table holds all 36 pairs of the six listed elements. Any pair outside it loads no
        // effect.
        if (ElementAdjust.TryGetValue(new Tuple<ELEMENT_TYPE, ELEMENT_TYPE>(elementType, targetType), out adjustBundlePath) == true)
        {
            this._prefabService.LoadAssetAsync<GameObject>(ElementAdjustAssetBundlePATH + adjustBundlePath.Item1, (referenceAssetObject, _) =>
            {
                this.OnLoadedHitPrefab(targetActor, referenceAssetObject);
            });

            // The second asset is optional. Each asset that loads calls OnLoadedHitPrefab
            // separately, so the target can receive two TakeHit calls for one hit.
            if (adjustBundlePath.Item2 != string.Empty)
            {
                this._prefabService.LoadAssetAsync<GameObject>(ElementAdjustAssetBundlePATH + adjustBundlePath.Item2, (referenceAssetObject, _) =>
                {
                    this.OnLoadedHitPrefab(targetActor, referenceAssetObject);
                });
            }
        }
    }

    /// <summary>
    /// Runs from an asset-load callback, possibly after the target has gone. Every reference is
    /// therefore checked again before the prefab is applied.
    /// </summary>
    private void OnLoadedHitPrefab(IActor targetActor, GameObject hitEffect)
    {
        if (this._actor == null)
        {
            return;
        }
        {
            if (targetActor == null || targetActor.Model == null || targetActor.Model.MoveableModel == null)
            {
                return;
            }

            if (ReferenceEquals(targetActor, null))
            {
                return;
            }

            if (null == hitEffect)
            {
                return;
            }
            // Each AttachEffect component on the prefab is registered on the target with its own
            // hit direction before TakeHit receives the prefab.
            var effectList = hitEffect.GetComponents<AttachEffect>();
            foreach (var attachEffect in effectList)
            {
                HitAttachEffect hitAttachEffect;
                hitAttachEffect.AttachEffect = attachEffect;

                if (this._actor.Model == null || this._actor.Model.MoveableModel == null || targetActor.Model == null || targetActor.Model.MoveableModel == null)
                {
                    // Without both movement models, a fixed world forward is used as the
                    // direction.
                    hitAttachEffect.HitDirection = Vector3.forward;
                }
                else
                {
                    // Points from the target toward the attacker. For example, an attacker at
                    // (0,0,5) and a target at the origin give (0,0,1).
                    hitAttachEffect.HitDirection = (this._actor.Model.MoveableModel.Position - targetActor.Model.MoveableModel.Position).normalized;
                }

                if (targetActor.InputModel != null)
                {
                    targetActor.InputModel.SetHitAttachEffect(ref hitAttachEffect);
                }
            }

            // TakeHit is called once per loaded prefab, after all of its attach effects have been
            // registered.
            targetActor.TakeHit(hitEffect);
        }
    }

    /// <summary> 
    /// 스킬 공격이 맞은 타겟에게 대미지에 대한 shake 처리 
    /// </summary>
    private static void ProcessDamageBoneShake(Transform actorTransform, Transform targetTransform, float attackDirection)
    {
        Vector3 attackerForward = actorTransform.forward;
        attackerForward.y = 0;
        attackerForward.Normalize();

        // The flattened direction from attacker to target. Its negation serves as the shake
        // normal, pointing back toward the attacker.
        Vector3 targetDir = targetTransform.position - actorTransform.position;
        targetDir.y = 0;
        targetDir.Normalize();

        // Targets without a DamageShake component get no bone shake.
        DamageShake pDamageShake = targetTransform.gameObject.GetComponent<DamageShake>();
        if (null == pDamageShake)
        {
            return;
        }

        //피격 방향
        Vector3 targetForward = targetTransform.gameObject.transform.forward;
        // fdot is the cosine of the angle between the target's facing and the direction to the
        // attacker. A negative value means the attacker is behind the target.
        float fdot = Vector3.Dot(-targetDir, targetForward);
        float fRadius = Mathf.Acos(fdot);

        BoneShake.AxisType AxisType1;
        float MoveForce1 = 15.0f;
        BoneShake.AxisType AxisType2 = BoneShake.AxisType.AXIS_BACKWARD;
        Vector3 vNormal = -targetDir;

        BoneShake.AxisType ShakeAxisType = BoneShake.AxisType.AXIS_FORWARD;

        // Example: an attacker at the origin facing +z and a target at (0,0,5) facing -z give fdot
        // = 1 and an angle of 0. That falls in the front cone, where attackDirection alone picks
        // right, left or forward.
        if (0 > fdot)
        {
            ShakeAxisType = BoneShake.AxisType.AXIS_BACKWARD;
        }
        else if (20 > (fRadius * Mathf.Rad2Deg))
        {
            if (1 == attackDirection)
            {
                ShakeAxisType = BoneShake.AxisType.AXIS_RIGHT;
            }
            else if (-1 == attackDirection)
            {
                ShakeAxisType = BoneShake.AxisType.AXIS_LEFT;
            }
            else
            {
                ShakeAxisType = BoneShake.AxisType.AXIS_FORWARD;
            }
        }
        else if (Vector3.Cross(attackerForward, targetForward).y > 0)
        {
            ShakeAxisType = BoneShake.AxisType.AXIS_LEFT;
        }
        else
        {
            ShakeAxisType = BoneShake.AxisType.AXIS_RIGHT;
        }

        // A backward shake pairs BACKWARD with FORWARD. A left or right shake uses the same axis
        // twice with force 40. A forward shake pairs FORWARD with the default BACKWARD, and the
        // backward and forward cases both keep force 15.
        switch (ShakeAxisType)
        {
            case BoneShake.AxisType.AXIS_BACKWARD:
                AxisType1 = BoneShake.AxisType.AXIS_BACKWARD;
                AxisType2 = BoneShake.AxisType.AXIS_FORWARD;
                break;
            case BoneShake.AxisType.AXIS_LEFT:
                MoveForce1 = 40.0f;
                AxisType1 = BoneShake.AxisType.AXIS_LEFT;
                AxisType2 = BoneShake.AxisType.AXIS_LEFT;
                break;
            case BoneShake.AxisType.AXIS_RIGHT:
                MoveForce1 = 40.0f;
                AxisType1 = BoneShake.AxisType.AXIS_RIGHT;
                AxisType2 = BoneShake.AxisType.AXIS_RIGHT;
                break;
            default:
                AxisType1 = BoneShake.AxisType.AXIS_FORWARD;
                break;
        }

        pDamageShake.ShakeBone(
            0.5f, 10, 20.0f, 5.0f, AxisType1,
            0.5f, 10, 20.0f, MoveForce1, AxisType2,
            0.3f, 6, 0.03f, vNormal);
    }

    /// <summary>
    /// Adds the current target to the ignore list, then picks the first sorted enemy within 50
    /// units that is not self, not ignored, not an observer and still fightable. For example, with
    /// ignore {A} and candidates [A, B], B is chosen. With ignore {A, B}, the list is cleared and
    /// the target becomes 0.
    /// </summary>
    private void OnChangeTarget()
    {
        long targetQuid = this._targetingModel.TargetQuid.Value;
        if (this._targetingModel.IgnoreTargetQuids.Contains(targetQuid) == false)
        {
            this._targetingModel.IgnoreTargetQuids.Add(targetQuid);
        }
        // The ignore list is updated before this guard, so even an early return records the
        // current target as passed over.
        if (_unityModel == null || this._unityModel.GameObject == null || this._unityModel.GameObject.transform == null)
        {
            return;
        }
        DetectionParamBase detectionParam = null;

        Transform myTransform = this._unityModel.GameObject.transform;
        //검색 범위 셋팅
        this.GetDetectionParam(myTransform, HitType.CIRCLE, Vector3.zero, 50, 0, 0, out detectionParam);

        List<Transform> result = null;
        AttackDetector.Detection(detectionParam, ref result);

        long firstQuid = 0;
        long selectQuid = 0;
        if (result != null)
        {
            PriorityCompare priority = new PriorityCompare();
            priority.AttackerPos = myTransform.position;
            // A PriorityQuid of 0 sorts without favouring any particular target.
            priority.PriorityQuid = 0;
            result.Sort(priority);
            foreach (var res in result)
            {
                if (res == null)
                {
                    continue;
                }
                var transformActorId = res.gameObject.GetComponent<ActorIdentifier>();
                if (null == transformActorId)
                {
                    continue;
                }
                
                var resUnit = transformActorId.Resolve<IUnit>();
                if (resUnit == null)
                {
                    continue;
                }
                if (Equals(resUnit, this._unit))
                {
                    continue;
                }
                if (this._targetingModel.IgnoreTargetQuids.Contains(resUnit.Quid))
                {
                    continue;
                }
                if (this._unit.IsEnemy(resUnit) == false)
                {
                    continue;
                }
                var resActor = transformActorId.Resolve<IActor>();
                if (resActor.ActorType == ActorType.OBSERVER_ACTOR)
                {
                    continue;
                }
                if (this.IsFightableState(ref resUnit) == false)
                {
                    continue;
                }
                // The loop breaks on the first unit that passes, so firstQuid and selectQuid hold
                // the same quid whenever one is found.
                if (firstQuid == 0)
                {
                    firstQuid = resUnit.Quid;
                }
                selectQuid = resUnit.Quid;

                break;
            }
        }

        if (selectQuid == 0)
        {
            // When every candidate has been ignored, the cycle starts over on the next request.
            this._targetingModel.IgnoreTargetQuids.Clear();
            selectQuid = firstQuid;
        }

        // Writing Value notifies TargetQuid's subscribers. For the main actor, this sends the new
        // target to the server.
        this._targetingModel.TargetQuid.Value = firstQuid;
    }

    private void SendTargetChange(long targetQuid)
    {
        // Sends the quid by reference as a REQ_SET_BATTLE_TARGET message.
        this._messageDispatcher.SendMessage<long>(0, STREAM_TYPE.REQ_SET_BATTLE_TARGET, ref targetQuid, false);
    }

    /// <summary>
    /// Returns the element of the unit's selected soul weapon, otherwise its monster class element,
    /// otherwise NONE. A null unit or state model also yields NONE.
    /// </summary>
    private ELEMENT_TYPE GetElementType(IUnit unit, int skillNo)
    {
        var elementType = ELEMENT_TYPE.NONE;

        if (unit == null || unit.SoulWeaponStateModel == null)
        {
            return elementType;
        }
        DefItem.SoulWeapon.Data soulWeaponData = null;
        if (this._defItemSoulWeapon.TryGetValue(unit.SoulWeaponStateModel.SelectSoulWeaponNo, out soulWeaponData) == true)
        {
            elementType = soulWeaponData.ELEMENT_TYPE;
        }
        else
        {
            //SoulWeapon 정보가 없는 경우에는 몬스터의 속성을 따른다.
            DefClassTable.Monster.Data monsterInfo = null;
            if (this._defClass.TryGetData<DefClassTable.Monster.Data>(unit.ClassNo, out monsterInfo) == true)
            {
                elementType = monsterInfo.ELEMENT_TYPE;
            }
        }

        return elementType;
    }
}
