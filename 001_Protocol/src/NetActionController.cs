/*
 * Network-driven action controller that turns default combo indices and input model property
 * changes into animator plays and triggers. Hit reactions put the input model into battle mode,
 * and most of them zero the move velocity before their animation starts.
 */
using UnityEngine;
using System.ComponentModel;

public class NetActionController : ActionController {
	public NetActionController(
		IUnit unit,
		InputModel inputModel,
		IUnityModel uModel,
		IActorResources actorResources,
		ActorModel actorModel,
		DefSkillTable defSkillTable,
		DefMapTable defMapTable
    ) : base(
		unit,
		inputModel,
		uModel,
		actorResources,
		actorModel,
		defSkillTable,
		defMapTable
    ) {

	}

	/// <summary>
	/// Indices 1 to 5 play the matching default combo state; any other value plays nothing.
	/// </summary>
	public override void SetDefaultAttackMotion(int motionIndex) {
		switch (motionIndex) {
			case 1:
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.DefaultCombo_1);
				break;
			case 2:
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.DefaultCombo_2);
				break;
			case 3:
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.DefaultCombo_3);
				break;
			case 4:
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.DefaultCombo_4);
				break;
			case 5:
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.DefaultCombo_5);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Returns until a unity model with an animator is bound.
	/// </summary>
	override protected void OnInputModelChanged(object sender, PropertyChangedEventArgs e) {
		if (UnityModel == null || UnityModel.AnimatorModel == null) {
			return;
		}
		
		switch (e.PropertyName) {
			case "PushBack":
				_inputModel.BattleMode.Value = true;
				// Zeroing MoveVelocity first makes the animator treat the actor as stationary
				// while the reaction plays.
				UnityModel.AnimatorModel.SetFloat(AnimatorParametersHash.MoveVelocity, 0f);
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.PushBack);
				break;
			case "KnockDown":
				_inputModel.BattleMode.Value = true;
				UnityModel.AnimatorModel.SetFloat(AnimatorParametersHash.MoveVelocity, 0f);
				UnityModel.AnimatorModel.SetTrigger(AnimatorParametersHash.KnockDown);
				break;
			case "KnockDownEnd":
				if( _inputModel.KnockDownEnd ) {
					UnityModel.AnimatorModel.SetTrigger(AnimatorParametersHash.KnockDownEnd);
				}
				break;
			case "Stun":
				if (_inputModel == null) {
					return; // OnInputModelEderに依存しないように追加
				}
				// Animator triggers persist until consumed, so a leftover StunEnd is reset before
				// a new stun state is chosen.
				UnityModel.AnimatorModel.ResetTrigger(AnimatorParametersHash.StunEnd);
				_inputModel.BattleMode.Value = true;

				// Active plays the stun state; inactive fires StunEnd to leave it.
				if (_inputModel.Stun.Active) {
					UnityModel.AnimatorModel.SetFloat(AnimatorParametersHash.MoveVelocity, 0f);
					UnityModel.AnimatorModel.Play(AnimatorLayerHash.Stun);
				} else {
					UnityModel.AnimatorModel.SetTrigger(AnimatorParametersHash.StunEnd);
				}
				break;
			case "Summon":
				UnityModel.AnimatorModel.Play(AnimatorLayerHash.Summon);
				break;
		}
	}
}
