using System;
using UnityEngine;

// Sits on a model and turns the animation's hit events into onDoHit calls.
public class AnimationEventTrigger : MonoBehaviour
{
    public event Action<AnimationEvent> onDoHit;

    public bool IsValid() => this != null;

    public void DoHit(AnimationEvent e) => onDoHit?.Invoke(e);
}
