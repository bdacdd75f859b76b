/*
 * Holds the contents shown in the unlock popup and ties the popup's visibility to it: a non-null
 * value shows the popup and null hides it. Button clicks are exposed as commands that views and
 * controllers subscribe to.
 */
using System;
using UniRx;

// The "contents unlocked" popup: what it shows, and its rebirth and tutorial buttons.
public class UnlockContentsViewModel : ViewModel
{
    /// <summary>
    /// Immutable description of one unlocked content: its type, text ids, parent type and tutorial.
    /// </summary>
    public class UnlockContentsInfo
    {
        public UnlockContentsInfo(CONTENTS_TYPE contentsType, string nameId, string explainId, CONTENTS_TYPE parentContentsType, DefAchieveTutorial.TUTORIAL_TYPE tutorialType)
        {
            ContentsType = contentsType;
            NameId = nameId;
            ExplainId = explainId;
            ParentContentsType = parentContentsType;
            TutorialType = tutorialType;
        }

        public CONTENTS_TYPE ContentsType { get; private set; }
        public string NameId { get; private set; }
        public string ExplainId { get; private set; }
        public CONTENTS_TYPE ParentContentsType { get; private set; }
        public DefAchieveTutorial.TUTORIAL_TYPE TutorialType { get; private set; }
    }

    public UnlockContentsViewModel()
    {
        // The subscription fires at once with the initial null, so the popup starts hidden.
        VisibleUnlockContents.Subscribe(e => SetVisible(e != null));
    }

    public ReactiveProperty<UnlockContentsInfo> VisibleUnlockContents { get; } = new ReactiveProperty<UnlockContentsInfo>();
    /// <summary>
    /// Only non-null values pass, so clearing emits nothing here; setting the same info twice emits
    /// once, since ReactiveProperty skips equal values.
    /// </summary>
    public IObservable<UnlockContentsInfo> OnPushUnlockContents { get { return VisibleUnlockContents.Where(e => e != null); } }
    public ReactiveCommand OnClickButtonRebirth { get; } = new ReactiveCommand();
    public ReactiveCommand<UnlockContentsInfo> OnClickTutorial { get; } = new ReactiveCommand<UnlockContentsInfo>();
}
