/*
 * Helpers the scene builders use to make objects, UI controls and trigger zones in code.
 * Everything is built on Obj: each object gets a RectTransform, is parented with its local
 * placement kept, and has its active state set before any components are added. Add, Group, Label,
 * Button and Toggle build on Obj. Zone makes layer-filtered trigger boxes, Setter turns a property
 * setter into an event listener, and Clip makes silent audio clips of a given length.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What a scene file holds, made in code: objects, UI controls and trigger zones, with their
    /// events joined to the scripts' public methods as the inspector would join them.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// Zone turns these layer numbers into masks.
        /// </summary>
        public const int CarLayer = 8;
        public const int PlayerLayer = 9;

        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            // Every object gets a RectTransform, whether it is UI or a world object.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent)
            {
                // Passing false keeps the local position at zero relative to the parent instead of
                // keeping the world position.
                go.transform.SetParent(parent, false);
            }
            // Activity is set before Add attaches components, so components put on an inactive
            // object don't run Awake until that object is activated.
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static GUIGroup Group(string name, Transform parent = null, bool active = true)
        {
            return Add<GUIGroup>(name, parent, active);
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Add<Button>(name, parent);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChanged = null, ToggleGroup group = null)
        {
            var go = Obj(name, parent);
            go.AddComponent<Image>();
            var toggle = go.AddComponent<Toggle>();
            // The background Image becomes the target graphic. A null group leaves the toggle
            // independent of others.
            toggle.targetGraphic = go.GetComponent<Image>();
            toggle.group = group;
            if (onChanged != null)
            {
                toggle.onValueChanged.AddListener(onChanged);
            }
            return toggle;
        }

        public static void DragArea(string name, Transform parent, UnityAction<BaseEventData> onDrag)
        {
            // Only Drag events reach the listener. Other pointer events on this object are not
            // handled.
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            entry.callback.AddListener(onDrag);
            Add<EventTrigger>(name, parent).triggers.Add(entry);
        }

        /// <summary>A trigger box that reports what enters and leaves it, for the given layer.</summary>
        public static void Zone(string name, Vector3 position, Vector3 size, int layer, UnityAction enter, UnityAction exit = null, Transform parent = null)
        {
            var go = Obj(name, parent);
            // The world position is set after parenting, so the zone sits at the given world point
            // even under a moved parent.
            go.transform.position = position;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            var events = go.AddComponent<TriggerEvents>();
            // Example: CarLayer 8 gives mask 256 and PlayerLayer 9 gives mask 512.
            events.mask = 1 << layer;
            events.enter.AddListener(enter);
            if (exit != null)
            {
                events.exit.AddListener(exit);
            }
        }

        /// <summary>A property's setter as an event listener bound to the component itself, as the inspector binds it.</summary>
        public static UnityAction<T> Setter<T>(Component target, string property)
        {
            // The property is looked up on the target's runtime type. An unknown name makes
            // GetProperty return null and the call then throws. Example: Setter<float>(image,
            // "fillAmount").
            return (UnityAction<T>)Delegate.CreateDelegate(typeof(UnityAction<T>), target, target.GetType().GetProperty(property).SetMethod);
        }

        public static AudioClip Clip(string name, float seconds)
        {
            // Mono at 44100 Hz with the sample count truncated, so 0.5 s gives 22050 samples. No
            // sample data is written.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
