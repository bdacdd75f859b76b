using System.Collections.Generic;
using UniRx;

/// <summary>
/// The character list screen's state: a text per account slot, the selected slot, the classes a
/// new character may take, and the actions the view raises.
/// </summary>
public class CharacterListViewModel : ViewModel
{
    public ReactiveProperty<IList<string>> Slots { get; } = new ReactiveProperty<IList<string>>(new string[0]);
    public ReactiveProperty<IDictionary<int, string>> Classes { get; } = new ReactiveProperty<IDictionary<int, string>>(new Dictionary<int, string>());
    public ReactiveProperty<string> Selected { get; } = new ReactiveProperty<string>(string.Empty);

    public ReactiveCommand<int> OnClickSlot { get; } = new ReactiveCommand<int>();
    public ReactiveCommand<int> OnClickClass { get; } = new ReactiveCommand<int>();
    /// <summary>
    /// Carries the name typed for a new character.
    /// </summary>
    public ReactiveCommand<string> OnClickStart { get; } = new ReactiveCommand<string>();
    public ReactiveCommand OnClickDelete { get; } = new ReactiveCommand();
}
