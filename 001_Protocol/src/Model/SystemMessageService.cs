/*
 * A first-in, first-out store of text and importance pairs: Enqueue adds one and then signals
 * WhenEnqueued, and readers take messages back through TryPeek or TryDequeue, which return false
 * when none wait.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Model
{
    // Messages wait here until the system message view takes them in order.
    public class SystemMessageService
    {
        readonly Queue<(string Text, bool IsImportant)> _messages = new Queue<(string, bool)>();
        readonly ReactiveCommand _whenEnqueued = new ReactiveCommand();

        public IObservable<Unit> WhenEnqueued => _whenEnqueued;

        public void Enqueue(string text, bool isImportant = false)
        {
            _messages.Enqueue((text, isImportant));
            // The signal fires after the add, so a subscriber already finds the new message in the
            // queue.
            _whenEnqueued.Execute();
        }

        public bool TryPeek(out (string Text, bool IsImportant) message) => _messages.TryPeek(out message);

        public bool TryDequeue(out (string Text, bool IsImportant) message) => _messages.TryDequeue(out message);
    }
}
