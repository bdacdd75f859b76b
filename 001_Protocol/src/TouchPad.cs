using UnityEngine;
using UnityEngine.Events;

// A touch area that turns NGUI drags on it into horizontal drag events (delta in pixels, true for a hand drag).
public class TouchPad : MonoBehaviour
{
    public readonly HorizontalEvent onHorizontalEvent = new HorizontalEvent();

    private void OnDrag(Vector2 delta) => onHorizontalEvent.Invoke(delta.x, true);

    public class HorizontalEvent
    {
        private UnityAction<float, bool> _listeners;
        public void AddListener(UnityAction<float, bool> listener) => _listeners += listener;
        public void RemoveListener(UnityAction<float, bool> listener) => _listeners -= listener;
        public void Invoke(float delta, bool isManual) => _listeners?.Invoke(delta, isManual);
    }
}
