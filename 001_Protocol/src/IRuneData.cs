/*
 * A rune's settable level and table data, and its JemLevels list.
 */
using System.Collections.Generic;

public interface IRuneData
{
    byte Level { get; set; }
    DefRuneTable.Rune.Data Data { get; set; }
    List<IRuneJemData> JemLevels { get; }
}
