// Stand-in for Unity UI (UnityEngine.UI.InputField, Button, Slider, Toggle): controls that hold their values; nothing is
// drawn and no device input reaches them (the host writes the text of the focused field, clicks buttons and sets values).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        /// <summary>For the host: true while the current event system has this field selected (selecting it focuses it).</summary>
        public bool isFocused
        {
            get
            {
                EventSystem eventSystem = EventSystem.current;
                return isActiveAndEnabled && eventSystem != null && eventSystem.currentSelectedGameObject == gameObject;
            }
        }

        /// <summary>Selects the field in the current event system.</summary>
        public void Select()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null && isActiveAndEnabled)
            {
                eventSystem.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>Focuses the field for typing, which selects it.</summary>
        public void ActivateInputField()
        {
            Select();
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>Invoked by a click (the host's).</summary>
        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        /// <summary>Invoked with the new value whenever the value changes.</summary>
        public UnityEvent<float> onValueChanged => m_OnValueChanged;

        /// <summary>Changing a bound keeps the value within the bounds.</summary>
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                this.value = m_Value;
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (clamped == m_Value) return;
                m_Value = clamped;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool m_IsOn = true;
        private UnityEvent<bool> m_OnValueChanged = new UnityEvent<bool>();

        /// <summary>Invoked with the new state whenever it changes.</summary>
        public UnityEvent<bool> onValueChanged => m_OnValueChanged;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value == m_IsOn) return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
