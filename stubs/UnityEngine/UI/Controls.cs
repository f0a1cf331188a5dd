// Stand-in of the Unity engine: UnityEngine.UI controls that hold their state and fire their events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public bool IsInteractable() { return interactable; }
        /// <summary>
        /// Select does nothing in this stub; Unity makes the object the EventSystem's selected one.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        protected override void OnCloned() { onClick = new ButtonClickedEvent(); }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unlike Unity, the pointer button in eventData is not checked, so a click with any
            // button fires onClick.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        protected override void OnCloned() { onValueChanged = new ToggleEvent(); }
        protected override void OnRemapped() { if (toggleGroup != null) toggleGroup.RegisterToggle(this); }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                if (value != null)
                {
                    value.toggles.Add(this);
                    if (on) value.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return on; }
            set { Set(value, true); }
        }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (on == value) return;
            if (!value && toggleGroup != null && !toggleGroup.AllowOff && toggleGroup.toggles.All(t => t == this || !t.on)) return;
            on = value;
            if (value && toggleGroup != null) toggleGroup.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(on);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        protected override void OnCloned()
        {
            toggles = new List<Toggle>();
        }
        internal void NotifyToggleOn(Toggle toggle, bool notify = true)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle && t.isOn)
                {
                    if (notify) { allowSwitchOffOnce = true; t.isOn = false; allowSwitchOffOnce = false; }
                    else t.SetIsOnWithoutNotify(false);
                }
        }
        bool allowSwitchOffOnce;
        internal bool AllowOff { get { return allowSwitchOff || allowSwitchOffOnce; } }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            allowSwitchOffOnce = true;
            foreach (var t in toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            allowSwitchOffOnce = false;
        }
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        string value = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnChangeEvent onValueChange { get { return onValueChanged; } }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public Graphic placeholder { get; set; }
        public Text textComponent { get; set; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public int characterLimit { get; set; }
        public bool readOnly { get; set; }
        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }
        protected override void OnCloned() { onValueChanged = new OnChangeEvent(); onEndEdit = new SubmitEvent(); }

        public string text
        {
            get { return value; }
            set
            {
                // Unlike Unity, there is no character validation and no newline stripping for a
                // single-line field here; only the character limit is applied.
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (this.value == v) return;
                this.value = v;
                // The field shows its text in its text component, the child "Text" as Unity makes it.
                (textComponent ?? (textComponent = transform.Find("Text").GetComponent<Text>())).text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }

        /// <summary>What a finger and a keyboard do: focus, type the text, finish editing.</summary>
        public void Type(string typed)
        {
            isFocused = true;
            text = typed;
            isFocused = false;
            onEndEdit.Invoke(value);
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float v;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        protected override void OnCloned() { onValueChanged = new SliderEvent(); }
        public float value
        {
            get { return v; }
            set
            {
                float nv = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) nv = Mathf.Round(nv);
                if (nv == v) return;
                v = nv;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); } set { this.value = minValue + value * (maxValue - minValue); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        float v;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get; set; }
        protected override void OnCloned() { onValueChanged = new ScrollEvent(); }
        /// <summary>
        /// onValueChanged fires on every set here, even when the clamped value is unchanged; Unity
        /// skips the event in that case.
        /// </summary>
        public float value { get { return v; } set { v = Mathf.Clamp01(value); onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; }
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get; set; }
        /// <summary>
        /// Setting a normalized position here only stores it and fires the event; Unity also moves
        /// the content to match.
        /// </summary>
        public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition = new Vector2(normalizedPosition.x, value); onValueChanged.Invoke(normalizedPosition); } }
        public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition = new Vector2(value, normalizedPosition.y); onValueChanged.Invoke(normalizedPosition); } }
        public Scrollbar verticalScrollbar { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        protected override void OnCloned() { onValueChanged = new ScrollRectEvent(); }
        public void StopMovement() { velocity = Vector2.zero; }
    }
}
