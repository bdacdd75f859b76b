// Stand-in for NGUI's Localization and UILocalize: keys looked up in the table the program sets.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    public delegate void OnLocalizeNotification();
    public static OnLocalizeNotification onLocalize;
    static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    public static string language { get; private set; } = "";

    public static void Set(string languageName, Dictionary<string, string> dictionary)
    {
        language = languageName;
        mDictionary = dictionary ?? new Dictionary<string, string>();
        UIRoot.Broadcast("OnLocalize");
        onLocalize?.Invoke();
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        if (string.IsNullOrEmpty(key)) return null;
        return mDictionary.TryGetValue(key, out var value) ? value : key;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable() => OnLocalize();

    void OnLocalize()
    {
        if (!string.IsNullOrEmpty(key) && TryGetComponent(out UILabel label)) label.text = Localization.Get(key);
    }
}
