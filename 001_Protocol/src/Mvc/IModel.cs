/*
 * Model contract combining INotifyPropertyChanged events with a settable IsEnableNotify flag.
 */
using System.ComponentModel;

namespace Mvc
{
    public interface IModel : INotifyPropertyChanged
    {

        bool IsEnableNotify { get; set; }
    }

}
