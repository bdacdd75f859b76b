// Stand-in for NGUI's Localization and UILocalize: keys looked up in the table the program sets, or
// else in the language table of the project's resources (Resources/Localization.txt under
// Application.dataPath), read on first use: its first line is "KEY" and the language names, each
// other line a key and its text in each language, comma-separated, a field holding commas or quotes
// in double quotes. The first language is used.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Localization
{
    public delegate void OnLocalizeNotification();
    public static OnLocalizeNotification onLocalize;
    static Dictionary<string, string> mDictionary;
    static string mLoadedFrom;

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
        if (mDictionary == null || mLoadedFrom != null && mLoadedFrom != Application.dataPath) Load();
        return mDictionary.TryGetValue(key, out var value) ? value : key;
    }

    static void Load()
    {
        mLoadedFrom = Application.dataPath;
        mDictionary = new Dictionary<string, string>();
        var path = Path.Combine(mLoadedFrom, "Resources", "Localization.txt");
        var rows = File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Length > 0).Select(SplitCsv).ToList() : new List<List<string>>();
        if (rows.Count == 0 || rows[0].Count < 2) return;
        language = rows[0][1];
        foreach (var cells in rows.Skip(1).Where(c => c.Count > 1))
            mDictionary[cells[0]] = cells[1];
    }

    static List<string> SplitCsv(string line)
    {
        var cells = new List<string>();
        var cell = new StringBuilder();
        var quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            var c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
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
