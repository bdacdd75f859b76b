/*
 * Exposes one reactive long, starting at 0, that callers set and observe as ContactObjectId.
 */
using UniRx;

public class CampFireModel
{
    private readonly ReactiveProperty<long> _contactObjectId = new ReactiveProperty<long>();

    public ReactiveProperty<long> ContactObjectId
    {
        get { return _contactObjectId; }
    }
    
}
