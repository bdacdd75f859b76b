/// <summary>
/// Has no members, so it names a type without adding any contract.
/// </summary>
public interface IQuestData
{
}
