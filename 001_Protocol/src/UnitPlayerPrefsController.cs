using System;
using System.Text;
using UnityEngine;
using Zenject;

// The main unit's own settings, kept encoded in PlayerPrefs under a key made of the unit's quid and
// the setting's name, so each character of the device has its own.
public class UnitPlayerPrefsController : IUnitPlayerPrefsController
{
    public enum UnitPlayerPrefsType
    {
        IsHideConfirmBuyGachaShopItem,
    }

    private readonly IUnit _unit;

    public UnitPlayerPrefsController([Inject(Id = "MAIN")] IUnit unit)
    {
        _unit = unit;
    }

    private string Key(UnitPlayerPrefsType type) => $"{_unit.Quid}.{type}";

    public string GetEncryptedString(UnitPlayerPrefsType type, string defaultValue)
    {
        var stored = PlayerPrefs.GetString(Key(type), null);
        return string.IsNullOrEmpty(stored) ? defaultValue : Encoding.UTF8.GetString(Convert.FromBase64String(stored));
    }

    public void SetEncryptedString(UnitPlayerPrefsType type, string value)
    {
        PlayerPrefs.SetString(Key(type), Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
    }
}
