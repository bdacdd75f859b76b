/*
 * Each frame reads the raw joystick horizontal and vertical axes and the smoothed zoom axis. It
 * forwards any nonzero value to every registered touch event, scaling movement by 20 and zoom by
 * 10 and passing false as the second argument.
 */
using UnityEngine;
using Zenject;

public class JoystickController : ITickable
{
    private readonly System.Collections.Generic.List<IToucheEvent> _touchEvents;

    public JoystickController(System.Collections.Generic.List<IToucheEvent> touchEvents)
    {
        _touchEvents = touchEvents;
    }

    public void Tick()
    {
        foreach (var touchEvent in _touchEvents)
        {
            TickJoystick(touchEvent);
        }
    }

    private static void TickJoystick(IToucheEvent touchEvent)
    {
        var axis = new Vector2(Input.GetAxisRaw("Joystick_Horizontal"), Input.GetAxisRaw("Joystick_Vertical"));
        // A zero axis makes no call, so an idle stick sends nothing; a full tilt of 1 becomes 20.
        if (!axis.x.Equals(0f))
        {
            touchEvent.Horizontal(axis.x * 20, false);
        }

        if (!axis.y.Equals(0f))
        {
            touchEvent.Vertical(axis.y * 20, false);
        }

        var zoom = Input.GetAxis("Joystick_Zoom");
        if (!zoom.Equals(0f))
        {
            touchEvent.Depth(zoom * 10, false);
        }
    }
}
