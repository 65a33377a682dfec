// Stand-in for Unity's UI: UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.UI (Selectable,
// Button, Toggle, Slider, InputField, Graphic, Text, Image, RawImage), UnityEngine.Canvas and
// UnityEngine.EventSystems.EventSystem. Nothing is drawn; the host presses the controls.
// Not Unity: UnityEventBase.CloneRemapped (used by Instantiate to copy an event's listeners).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            m_Listeners.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            m_Listeners.RemoveAll(listener => listener.Equals(call));
        }

        // A snapshot, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Listeners()
        {
            return m_Listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        // Not Unity: a copy of this event whose listeners went through remap.
        public UnityEventBase CloneRemapped(Func<Delegate, Delegate> remap)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.m_Listeners = new List<Delegate>();
            foreach (Delegate listener in m_Listeners)
                copy.m_Listeners.Add(remap(listener));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in Listeners())
                ((UnityAction)listener)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in Listeners())
                ((UnityAction<T0>)listener)(arg0);
        }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        GameObject m_CurrentSelected;

        // The enabled event system; EngineLoop.Reset sets it to null.
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        /// <summary>
        /// Only stores the object here, whereas Unity also sends deselect and select events to the
        /// old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        protected void OnEnable()
        {
            if (current == null)
                current = this;
        }

        /// <summary>
        /// Here current becomes null even while another event system is still enabled, and one
        /// enabled while another is current is never picked up later, whereas Unity keeps a list of
        /// enabled event systems and makes the next one current.
        /// </summary>
        protected void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Setting a new value invokes onValueChanged with it.
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (sendCallback)
                onValueChanged.Invoke(m_IsOn);
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }

        // Clamped to minValue..maxValue and rounded when wholeNumbers; a change invokes onValueChanged.
        public float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public UnityEvent<float> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        protected virtual void Start()
        {
        }

        void Set(float input)
        {
            float newValue = input;
            if (newValue < m_MinValue)
                newValue = m_MinValue;
            else if (newValue > m_MaxValue)
                newValue = m_MaxValue;
            if (m_WholeNumbers)
                newValue = (float)Math.Round(newValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();

        // Setting the text does not invoke onEndEdit (the end of an edit does).
        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public UnityEvent<string> onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
    }

    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }
}
