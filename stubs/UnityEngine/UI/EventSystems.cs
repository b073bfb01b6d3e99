// Stand-in for Unity's event system data and EventTrigger: the host delivers drags by calling the trigger's OnDrag.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        Drag = 5
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta { get; set; }
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnDrag(PointerEventData eventData)
        {
            // Inactive or disabled triggers ignore the call here; in Unity the event system skips
            // them, not OnDrag itself.
            if (!isActiveAndEnabled)
            {
                return;
            }
            foreach (Entry e in triggers.ToArray())
            {
                if (e.eventID == EventTriggerType.Drag)
                {
                    e.callback.Invoke(eventData);
                }
            }
        }
    }
}
