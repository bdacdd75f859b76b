/*
 * MainActor for single mode that passes every dependency unchanged to the base constructor, then
 * sets the unit's class number and gives the actor 100 HP.
 */
using Protocol;
using Zenject;
using UnityEngine;
using ModestTree;

public class SingleModeMainActor : MainActor
{
    public SingleModeMainActor
    (
        DiContainer container,
        IUnit unit,
        IUnityModel uModel,
        InputModel inputModel, 
        ActorInitializer actorInitializer, 
        SoundPlayer soundPlayer, 
        ActorModel actorModel, 
        ITakeHangable takeHangable, 
        INavigationMovable navigationMovable,
        IRider rider,
        ModelDataSetter modelDataSetter,
        AutoAttackModel autoAttackModel
    ) : base(
        container, unit,
        uModel, inputModel, actorInitializer,
        soundPlayer, actorModel,
        takeHangable, navigationMovable, rider, modelDataSetter, autoAttackModel)
    {
        // These run after the base constructor, so any class number or HP it set for them is
        // replaced here.
        unit.ClassNo = 670000001;   //싱글모드 임시 직업
        this.ActorUnit.HP = 100;
    }
}
