/*
 * The hashes are computed once, when the class loads, so each comparison against a state's hash is
 * a plain integer check.
 */
using System.Linq;
using UnityEngine;

// Full-path hashes of the base layer's animator states.
public static class AnimatorLayerHash
{
    public static readonly int Idle = Hash("Idle"), Run = Hash("Run"), BattleIdle = Hash("BattleIdle"), BattleRun = Hash("BattleRun"),
        Opening = Hash("Opening"), PushBack = Hash("PushBack"), Stun = Hash("Stun"), Summon = Hash("Summon"), RideIdle = Hash("RideIdle"),
        DefaultCombo_1 = Hash("DefaultCombo_1"), DefaultCombo_2 = Hash("DefaultCombo_2"), DefaultCombo_3 = Hash("DefaultCombo_3"),
        DefaultCombo_4 = Hash("DefaultCombo_4"), DefaultCombo_5 = Hash("DefaultCombo_5");

    /// <summary>
    /// The states from which the actor may move: idle and run, both in and out of battle.
    /// </summary>
    private static readonly int[] Moveable = { Idle, Run, BattleIdle, BattleRun };

    /// <summary>
    /// "Idle" hashes "Base Layer.Idle", which matches a state's full path hash rather than its
    /// short name hash.
    /// </summary>
    static int Hash(string state) => Animator.StringToHash("Base Layer." + state);

    public static bool IsMoveable(int stateHash) => Moveable.Contains(stateHash);
}
