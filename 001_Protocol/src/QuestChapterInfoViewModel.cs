using UniRx;

// The chapter title card shown when a quest opens a new chapter.
public class QuestChapterInfoViewModel : ViewModel
{
    public ReactiveProperty<int> ChapterIDX { get; } = new ReactiveProperty<int>();

    public void ShowChapterInfo(int chapterIDX)
    {
        ChapterIDX.Value = chapterIDX;
        SetVisible(true);
    }
}
