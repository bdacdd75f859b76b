/*
 * Holds the screen resolution and orientation as fields written through SetField, plus a reactive
 * flag that locks the orientation.
 */
using Mvc;
using UniRx;
using UnityEngine;

namespace Model
{
    public class DeviceModel : Mvc.Model
    {
        private Vector2 _resolution;
        private DeviceOrientation _orientation;

        /// <summary>
        /// The lock starts true, so writes to Orientation are ignored until something sets it to
        /// false.
        /// </summary>
        private readonly ReactiveProperty<bool> _orientationLock = new BoolReactiveProperty(true);
        public ReactiveProperty<bool> OrientationLock{get { return _orientationLock; }}

        public Vector2 Resolution
        {
            get
            {
                return _resolution;
            }
            set
            {
                this.SetField(ref _resolution, value);
            }
        }

        public DeviceOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if(!OrientationLock.Value)
                    this.SetField(ref _orientation, value);
            }
        }
    }
}
