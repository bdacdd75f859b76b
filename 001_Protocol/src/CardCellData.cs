// What one card slot cell shows.
public class CardCellData
{
    public string Atals { get; set; }
    public string SpriteName { get; set; }
    public int CardIndex { get; set; }
    public string GradeSpriteName { get; set; }
    public string IconBgSpriteName { get; set; }
    public string Explain { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Count is text, so Reset sets it to empty rather than zero.
    /// </summary>
    public string Count { get; set; }
    public string Category { get; set; }
    public int ClassNo { get; set; }
    public bool IsSelected { get; set; }

    /// <summary>
    /// Sets every text to string.Empty rather than null, zeroes the index and class, and clears the
    /// selection, so the cell can be filled again.
    /// </summary>
    public void Reset()
    {
        Atals = SpriteName = GradeSpriteName = IconBgSpriteName = Explain = Name = Count = Category = string.Empty;
        CardIndex = ClassNo = 0;
        IsSelected = false;
    }
}
