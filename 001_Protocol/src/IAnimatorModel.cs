/*
 * Wraps an Animator: set and check it, play states by hash, set parameters and triggers, and read
 * state hashes.
 */
using UnityEngine;

public interface IAnimatorModel
{
    bool IsValid();
    void SetAnimator(Animator animator);
    void Play(int stateNameHash);
    void SetBool(int id, bool value);
    void SetFloat(int id, float value);
    void SetTrigger(int id);
    void SetTrigger(string name);
    void ResetTrigger(int id);
    int GetCurrentStateHash();
    int GetNextStateHash();
}
