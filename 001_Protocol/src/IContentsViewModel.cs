/// <summary>
/// Exposes the CONTENTS_TYPE values a contents view works with, as an array.
/// </summary>
public interface IContentsViewModel
{
    CONTENTS_TYPE[] ContentsTypes { get; }
}
