/*
 * Everything is wired when the frame loads. Slot buttons are made for the slot count at that
 * moment, and class buttons for the classes present then. Slot labels are rewritten whenever Slots
 * changes, and the selected text follows Selected. Start sends the name input's current text. All
 * subscriptions end with the frame.
 */
using UniRx;

/// <summary>
/// The character list screen: a button per account slot, a button per class for a new
/// character, the name input, and the start and delete buttons.
/// </summary>
public class CharacterListView : UxView<CharacterListViewModel>
{
    readonly UxElement<UILabel> _selected = new UxElement<UILabel>("Selected");
    readonly UxElement<UIInput> _inputName = new UxElement<UIInput>("InputName");
    readonly UxElement<UIButton> _buttonStart = new UxElement<UIButton>("ButtonStart");
    readonly UxElement<UIButton> _buttonDelete = new UxElement<UIButton>("ButtonDelete");

    protected override void OnFrameLoaded()
    {
        _selected.Link(FrameTransform);
        _inputName.Link(FrameTransform);
        _buttonStart.Link(FrameTransform);
        _buttonDelete.Link(FrameTransform);

        // Buttons are named "Slots/Slot0" upward, so three slots bind Slot0 to Slot2.
        for (var slot = 0; slot < Model.Slots.Value.Count; slot++)
        {
            // A for loop's variable is shared across iterations, so without this copy every button
            // would send the final count.
            var index = slot;
            new UxElement<UIButton>("Slots/Slot" + slot).Link(FrameTransform).OnClickAsObservable()
                .Subscribe(_ => Model.OnClickSlot.Execute(index)).AddTo(Frame);
        }

        foreach (var pair in Model.Classes.Value)
        {
            var classNo = pair.Key;
            // Class entries are found by class number, so class 4 needs "Classes/4" and its
            // "Label" child.
            new UxElement<UILabel>("Classes/" + classNo + "/Label").Link(FrameTransform).text = pair.Value;
            new UxElement<UIButton>("Classes/" + classNo).Link(FrameTransform).OnClickAsObservable()
                .Subscribe(_ => Model.OnClickClass.Execute(classNo)).AddTo(Frame);
        }

        Model.Slots.Subscribe(slots =>
        {
            for (var slot = 0; slot < slots.Count; slot++)
            {
                // Labels are found by index under the same Slot names the buttons use.
                new UxElement<UILabel>("Slots/Slot" + slot + "/Label").Link(FrameTransform).text = slots[slot];
            }
        }).AddTo(Frame);
        Model.Selected.Subscribe(e => _selected.Value.text = e).AddTo(Frame);

        // The input's text is read at click time, not at load.
        _buttonStart.Value.OnClickAsObservable().Subscribe(_ => Model.OnClickStart.Execute(_inputName.Value.value)).AddTo(Frame);
        _buttonDelete.Value.OnClickAsObservable().Subscribe(_ => Model.OnClickDelete.Execute()).AddTo(Frame);
    }
}
