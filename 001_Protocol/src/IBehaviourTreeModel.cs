/// <summary>
/// Read view of a behaviour tree: its type, its state and auto-process controls.
/// </summary>
public interface IBehaviourTreeModel
{
    BehaviourTreeType BehaviourTreeType { get; }
    GraphState State { get; }
    void CancelAutoProcess();
    void ForceReStartAutoAttack();
}
