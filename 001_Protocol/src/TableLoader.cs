using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Table;
using Zenject;

/// <summary>
/// Reads every table TableRegister names from its tab-separated .txt files (first line the column
/// headers), binds each table in the container, then binds the combined tables built from them.
/// </summary>
public class TableLoader : IInitializable
{
    private readonly DiContainer _container;
    private readonly TableRegister _register;
    private readonly string _rootPath;
    private readonly System.Reactive.Subjects.AsyncSubject<DiContainer> _whenGetTables = new System.Reactive.Subjects.AsyncSubject<DiContainer>();

    public TableLoader(DiContainer container, [InjectOptional] TableRegister register, [InjectOptional(Id = "TableRoot")] string rootPath)
    {
        _container = container;
        _rootPath = rootPath ?? Directory.GetCurrentDirectory();
        _register = register ?? new TsvTableRegister(_rootPath);
    }

    /// <summary>
    /// Hands on the container once every table is bound, also to subscribers that come later.
    /// </summary>
    public IObservable<DiContainer> ObserveGetTables()
    {
        return _whenGetTables;
    }

    public void Initialize()
    {
        _register.Initialize();
        foreach (var info in _register.Registers.Where(r => r.IsDataBind))
        {
            // An empty path stands for a folder with no files, so its table is built empty.
            var datas = info.paths.Where(p => !string.IsNullOrEmpty(p))
                .SelectMany(p => ReadDatas(info.dataType, Path.Combine(_rootPath, TableRegister.TableTsvRootPath, p + TableRegister.TsvFileExtension)))
                .ToList();
            _container.Bind(info.tableType).FromInstance(Activator.CreateInstance(info.tableType, datas));
        }
        foreach (var type in _register.ReigsterForBindSingles)
        {
            _container.BindInterfacesAndSelfTo(type).AsSingle();
        }
        _whenGetTables.OnNext(_container);
        _whenGetTables.OnCompleted();
    }

    private static IEnumerable<IData> ReadDatas(Type dataType, string path)
    {
        var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
        var columns = GetColumns(dataType);
        var headers = lines[0].Split('\t').Select(h => columns.TryGetValue(h.Trim().ToUpperInvariant(), out var c) ? c : null).ToArray();
        return lines.Skip(1).Select(line =>
        {
            var data = (IData)Activator.CreateInstance(dataType, true);
            // As in a serialized asset, a text column left empty or out reads as an empty string.
            foreach (var column in columns.Values.Where(c => c.Type == typeof(string)))
                column.Property.SetValue(data, string.Empty);
            var cells = line.Split('\t');
            for (int i = 0; i < cells.Length && i < headers.Length; i++)
            {
                var cell = cells[i].Trim();
                if (headers[i] != null && cell.Length > 0)
                    headers[i].Property.SetValue(data, Parse(headers[i], cell));
            }
            return data;
        }).ToList();
    }

    /// <summary>
    /// Each writable property by its column name. Properties are taken from the class that
    /// declares them, so private setters of base classes can be used.
    /// </summary>
    private static Dictionary<string, ColumnInfo> GetColumns(Type dataType)
    {
        var columns = new Dictionary<string, ColumnInfo>();
        for (var type = dataType; type != null; type = type.BaseType)
        {
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (property.GetSetMethod(true) == null || property.GetIndexParameters().Length > 0)
                    continue;
                var column = new ColumnInfo(property);
                columns.TryAdd(column.Name, column);
            }
        }
        return columns;
    }

    private static object Parse(ColumnInfo column, string cell)
    {
        var type = column.Type;
        if (type == typeof(string))
            return cell;
        if (type.IsEnum)
            return Enum.Parse(type, cell, true);
        if (type == typeof(bool))
            return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (column.Hexadecimal)
            return Convert.ChangeType(ulong.Parse(cell.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? cell.Substring(2) : cell, NumberStyles.HexNumber), type);
        return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
    }
}
