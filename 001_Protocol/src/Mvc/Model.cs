/*
 * A base for models that report property changes. Each SetField variant writes the field only when
 * the new value differs, then raises PropertyChanged with the caller's member name and returns
 * whether the field changed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Mvc
{
    public class Model : IModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsEnableNotify { get; set; } = true;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // The default comparer uses IEquatable or Equals, so an equal value leaves the field
            // alone and raises no event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetFieldVector2(ref Vector2 field, Vector2 value, [CallerMemberName] string propertyName = null)
        {
            // These variants use Unity's approximate ==, so tiny differences count as equal and
            // notify nothing.
            if (field == value) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetFieldVector3(ref Vector3 field, Vector3 value, [CallerMemberName] string propertyName = null)
        {
            if (field == value) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetFieldQuaternion(ref Quaternion field, Quaternion value, [CallerMemberName] string propertyName = null)
        {
            if (field == value) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
