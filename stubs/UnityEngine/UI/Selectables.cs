// Part of the stand-in for Unity's engine: UnityEngine.UI controls (Selectable, Button, InputField, Dropdown) with Unity's events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        bool interactableValue = true;

        public ColorBlock colors { get; set; }
        public bool interactable
        {
            get { return interactableValue; }
            set
            {
                interactableValue = value;
                var es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }
        // The target graphic is the object's own Graphic, as the editor wires it.
        public Image image { get { return GetComponent<Graphic>() as Image; } }

        // Not interactable when switched off here or by an enabled CanvasGroup above.
        public virtual bool IsInteractable()
        {
            if (!interactableValue) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        public Text textComponent { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        // A new value updates the shown text and raises onValueChanged, as Unity's setter does.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
                if (textComponent != null) textComponent.text = m_Text;
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // A new value (clamped to the options) raises onValueChanged.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        // As in the Unity 5 UI the scripts were written for, the value is kept.
        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); }
    }
}
