using UniRx;

// Headlines shown by the news ticker, in the order they arrive.
public class NewsSystemInfoViewModel : ViewModel
{
    public ReactiveCollection<string> HeadlineTitles { get; } = new ReactiveCollection<string>();

    public void AddHeadlineTitle(string title)
    {
        HeadlineTitles.Add(title);
    }
}
