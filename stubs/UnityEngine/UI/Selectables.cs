// Stand-in for the Unity engine (UnityEngine.UI): Selectable, Button, Toggle and ToggleGroup. The host
// clicks a control with OnPointerClick, which, as in the engine, does nothing unless the control is
// active and interactable (itself and every CanvasGroup above it).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                // The walk always goes up to the root, while Unity stops at a CanvasGroup whose
                // ignoreParentGroups is set, which this stub's CanvasGroup cannot express.
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any click counts here, while Unity's Button and Toggle
            // react only to the left button.
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOnValue;
        private ToggleGroup groupValue;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value sends onValueChanged; in a group, turning one on turns the others off,
        // and the last one on stays on.
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value)
                {
                    return;
                }
                isOnValue = value;
                if (groupValue != null && IsActive())
                {
                    if (isOnValue || !groupValue.AnyTogglesOn())
                    {
                        isOnValue = true;
                        groupValue.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(isOnValue);
            }
        }

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                if (groupValue != null)
                {
                    groupValue.UnregisterToggle(this);
                }
                groupValue = value;
                // Unlike in Unity, a toggle that is already on does not turn the group's other
                // toggles off when it joins the group.
                if (groupValue != null && IsActive())
                {
                    groupValue.RegisterToggle(this);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (groupValue != null)
            {
                groupValue.RegisterToggle(this);
            }
        }

        protected override void OnDisable()
        {
            if (groupValue != null)
            {
                groupValue.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] private List<Toggle> toggles = new List<Toggle>();

        public bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        // Turns every other toggle of the group off (each sends its onValueChanged(false)).
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
