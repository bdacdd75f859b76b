/*
 * Wraps a ScriptableObject, created through CreateInstance as Unity requires, that carries
 * reactive destination, flight and vehicle values for a remotely driven object.
 */
using System;
using UnityEngine;
using UniRx;

public class TimeLineRemoteModel
{
    public class RemoteObject : ScriptableObject
    {
        private readonly ReactiveCommand<Vector3> _destPosition = new ReactiveCommand<Vector3>();
        private readonly ReactiveCommand<Quaternion> _destRotation = new ReactiveCommand<Quaternion>();
        private readonly ReactiveProperty<bool> _isFly = new ReactiveProperty<bool>(false);
        private readonly ReactiveProperty<int> _vehicleId = new ReactiveProperty<int>(0);

        public IObservable<Vector3> WhenChangedDestPosition { get { return _destPosition.AsObservable(); } }
        /// <summary>
        /// Each set fires the command even when the value is unchanged. By contrast, IsFly and
        /// vehicleId are ReactiveProperty values and notify only on a change.
        /// </summary>
        public Vector3 DestPosition { set { _destPosition.Execute(value); } }
        public Quaternion DestRotation { set { _destRotation.Execute(value); } }
        public ReactiveProperty<bool> IsFly { get { return _isFly; } }
        public ReactiveProperty<int> vehicleId { get { return _vehicleId;} }
    }

    public readonly RemoteObject Object;

    public TimeLineRemoteModel()
    {
        Object = ScriptableObject.CreateInstance<RemoteObject>();
    }
}
