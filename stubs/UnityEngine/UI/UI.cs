// Stand-in for Unity's UI components: they keep their state and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;
        ToggleGroup m_Group;

        public Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                Register();
            }
        }

        // Raises onValueChanged only when the value changes. Turning on switches off the rest of
        // the group; the last toggle on in a group stays on.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn)
                {
                    return;
                }
                bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
                if (!value && grouped && !m_Group.toggles.Exists(t => t != this && t.m_IsOn))
                {
                    return;
                }
                m_IsOn = value;
                if (value && grouped)
                {
                    foreach (Toggle other in m_Group.toggles.ToArray())
                    {
                        if (other != this && other.m_IsOn && other.isActiveAndEnabled)
                        {
                            other.m_IsOn = false;
                            other.onValueChanged.Invoke(false);
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        void Register()
        {
            if (m_Group != null && !m_Group.toggles.Contains(this))
            {
                m_Group.toggles.Add(this);
            }
        }

        void OnEnable()
        {
            Register();
        }

        void OnDisable()
        {
            m_Group?.toggles.Remove(this);
        }
    }

    /// <summary>
    /// Unlike Unity's ToggleGroup, this one has no allowSwitchOff setting, so it can never be told
    /// to let its last toggle go off.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float m_Min, m_Max = 1f, m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get => m_Min;
            set
            {
                m_Min = value;
                this.value = m_Value;
            }
        }

        public float maxValue
        {
            get => m_Max;
            set
            {
                m_Max = value;
                this.value = m_Value;
            }
        }

        // Clamped to the range; onValueChanged when it changes.
        public float value
        {
            get => m_Value;
            set
            {
                // There is no wholeNumbers option here, so the value is never rounded, as Unity's
                // Slider rounds it when wholeNumbers is set.
                float v = Mathf.Clamp(value, m_Min, m_Max);
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public float normalizedValue
        {
            get => Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, m_Value);
            set => this.value = Mathf.Lerp(m_Min, m_Max, value);
        }
    }
}
