/// <summary>
/// Reads, with a default, and writes encrypted preference strings chosen by type.
/// </summary>
public interface IUnitPlayerPrefsController
{
    string GetEncryptedString(UnitPlayerPrefsController.UnitPlayerPrefsType type, string defaultValue);
    void SetEncryptedString(UnitPlayerPrefsController.UnitPlayerPrefsType type, string value);
}
