/*
 * An empty view model: it holds no state and its frame hooks do nothing.
 */
using Protocol;
using Model;
using UniRx;

public class CameraVRViewModel : ViewModel
{
    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }
}
