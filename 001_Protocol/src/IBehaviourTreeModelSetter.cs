/// <summary>
/// Writable behaviour tree type and graph state.
/// </summary>
public interface IBehaviourTreeModelSetter
{
    BehaviourTreeType BehaviourTreeType { get; set; }
    GraphState State { get; set; }
}
