/// <summary>
/// One rune jewel entry: category, level and open flag, all settable.
/// </summary>
public interface IRuneJemData
{
    Protocol.JEWEL_CATEGORY JewelCategory { get; set; }
    byte Level { get; set; }
    bool IsOpen { get; set; }
}
