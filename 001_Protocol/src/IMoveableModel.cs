/*
 * A disposable movement model that raises property change notices. It holds current and
 * destination position and rotation, direction, scale, fly, rotation, biped and Cinemachine flags,
 * and normal and battle speeds. Current move speed and fly changes can be observed. It has an
 * Update method and takes a Unity Transform through SetTransform.
 */
using System;
using UniRx;
using UnityEngine;

public interface IMoveableModel : IDisposable, System.ComponentModel.INotifyPropertyChanged
{
    Vector3 Position { get; set; }
    Vector3 DestPosition { get; set; }
    float DestRotationY { get; set; }
    Quaternion Rotate { get; set; }
    Vector3 Direction { get; set; }
    Vector3 Forward { get; }
    Vector3 Up { get; }
    Vector3 Scale { get; set; }
    bool IsFly { get; set; }
    IObservable<bool> WhenChangedIsFly { get; }
    bool IsRotation { get; set; }
    bool IsBiped { get; set; }
    bool IsCinemachineMode { get; set; }
    float MoveSpeed { get; set; }
    float BattleMoveSpeed { get; set; }
    float RotationSpeed { get; set; }
    ReactiveProperty<float> CurrentMoveSpeed { get; }
    void Update();
    void SetTransform(Transform tr);
}
