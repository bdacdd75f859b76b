/*
 * Turns the trigger collider on this object into enter and leave events for the main actor.
 * Unity's trigger callbacks pass the touching object to CheckAndGetActor, which filters by the
 * configured state and actor type. Subclasses receive the matches in DoEvent.
 */
using UnityEngine;

public abstract class BaseTrigger : MonoBehaviour
{
    public enum State : byte
    {
        ENTER   = 0x00,
        LEAVE   = 0x01,
        BOTH    = 0x02,
    }

    /// <summary>
    /// ENTER reacts only to entry, LEAVE only to exit, and BOTH to either. CheckAndGetActor
    /// compares this field against each callback's target state.
    /// </summary>
    public State                                        state               = State.ENTER;
    protected Collider                                  _collider           = null;

    private void Awake()
    {
        _collider = GetComponent<Collider>();
        // This is forced in Awake, so the collider raises OnTriggerEnter and OnTriggerExit instead
        // of physical collisions, whatever the inspector says.
        _collider.isTrigger = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
        IActor actor = CheckAndGetActor(State.ENTER, collider.gameObject);
        if (actor != null)
            DoEvent(actor, State.ENTER);
    }

    private void OnTriggerExit(Collider collider)
    {
        IActor actor = CheckAndGetActor(State.LEAVE, collider.gameObject);
        if (actor != null)
            DoEvent(actor, State.LEAVE);
    }

    protected abstract void DoEvent(IActor actor, State state);

    protected virtual IActor CheckAndGetActor(State targetState, GameObject go)
    {
        if (state == targetState || state == State.BOTH)
        {
            ActorIdentifier identifier = go.GetComponent<ActorIdentifier>();
            if (identifier == null)
                return null;

            var result = identifier.Resolve<IActor>();
            if (result.ActorType == ActorType.MAIN_ACTOR)
                return result;
        }

        return null;
    }
}
