/*
 * Builds an IAnimatorModel from the first Animator on the transform or its children, falling back
 * to the shared AnimatorModel.Null when there is none.
 */
using UnityEngine;
using Zenject;

public class AnimatorModelFactory : IFactory<Transform, RuntimeAnimatorController, IAnimatorModel>
{
    public IAnimatorModel Create(Transform param, RuntimeAnimatorController runtimeAnimator)
    {
        var animator = param.GetComponentInChildren<Animator>();
        if (animator == null)
        {
            return AnimatorModel.Null;
        }

        // A null controller leaves the Animator's existing controller in place.
        if (runtimeAnimator != null)
        {
            animator.runtimeAnimatorController = runtimeAnimator;
        }

        return new AnimatorModel(animator) {Enable = true};
    }
}
