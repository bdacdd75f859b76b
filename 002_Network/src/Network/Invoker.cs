using System;
using System.Collections.Generic;
using Zenject;

namespace Network
{
    /// <summary>
    /// Carries actions from the socket threads to the main thread, where Tick runs them.
    /// </summary>
    public class Invoker : ITickable
    {
        private readonly Queue<Action> _actions = new Queue<Action>();

        public void Invoke(Action action)
        {
            lock (_actions)
                _actions.Enqueue(action);
        }

        public void Tick()
        {
            while (true)
            {
                Action action;
                lock (_actions)
                {
                    if (_actions.Count == 0)
                        return;
                    action = _actions.Dequeue();
                }
                action();
            }
        }
    }
}
