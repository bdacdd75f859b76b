/*
 * A Unity model: its GameObject, movement and animator models, visibility type and animation event
 * trigger. It has WillChangeGameObject and DidChangeGameObject streams, and WillChange and
 * DidChange calls.
 */
using System;
using UnityEngine;

public interface IUnityModel
{
    GameObject GameObject { get; set; }
    IMoveableModel MoveableModel { get; set; }
    IAnimatorModel AnimatorModel { get; set; }
    UnityModelVisibleType ModelVisibleType { get; set; }
    AnimationEventTrigger AnimEventTrigger { get; }
    IObservable<IUnityModel> WillChangeGameObject();
    IObservable<IUnityModel> DidChangeGameObject();
    void WillChange();
    void DidChange();
}
