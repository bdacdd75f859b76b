using System;
using System.IO;
using System.Linq;

/// <summary>
/// The game's table register over the .txt tables under a root folder. A folder's tables (the
/// map spawn points) are every file in that folder whose name ends with the kind asked for, e.g.
/// "Map/regen/Field_Monster" for "Monster" and "Map/regen/Field_Monster_grp" for "Monster", "_grp".
/// </summary>
public class TsvTableRegister : TableRegister
{
    private readonly string _rootPath;

    public TsvTableRegister(string rootPath)
    {
        _rootPath = rootPath;
    }

    public override string[] GetFilePathsFromFolder(string path, string typePostfix, string regenPostfix = "")
    {
        var folder = Path.Combine(_rootPath, TableTsvRootPath, path);
        var paths = Directory.Exists(folder)
            ? Directory.GetFiles(folder, "*" + TsvFileExtension).Select(Path.GetFileNameWithoutExtension)
                .Where(name => name.EndsWith(typePostfix + regenPostfix, StringComparison.OrdinalIgnoreCase))
                .OrderBy(name => name, StringComparer.Ordinal).Select(name => path + name).ToArray()
            : new string[0];
        return paths.Length > 0 ? paths : base.GetFilePathsFromFolder(path, typePostfix, regenPostfix);
    }
}
