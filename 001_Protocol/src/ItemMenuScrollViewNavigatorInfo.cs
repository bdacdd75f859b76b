// The item menu's navigator bar: shown in book mode, with the book category as its title.
public class ItemMenuScrollViewNavigatorInfo
{
    public ItemMenuScrollViewNavigatorInfo(bool isActive, string title)
    {
        IsActive = isActive;
        Title = title;
    }

    public bool IsActive { get; }
    public string Title { get; }
}
