/// <summary>
/// A menu entry's contents type, sprite name and localization key.
/// </summary>
public class CreateMenuParams
{
    public CONTENTS_TYPE ContentsType;
    public string SpriteName;
    public string LocalizationKey;
}
