// Stand-in for the Unity engine's UI components (UnityEngine.UI): Text, Image, Button, Toggle and
// ToggleGroup are MonoBehaviours, as in the engine. A click is onClick.Invoke(); a new isOn invokes
// onValueChanged (SetIsOnWithoutNotify doesn't); a toggle turned on turns the other active toggles
// of its group off, notifying them as it was notified itself. Nothing is drawn: the player prints
// them.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        // Selection only moves the keyboard focus, which this stand-in has none of.
        public void Select()
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField]
        internal bool m_IsOn;

        public ToggleGroup group;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value || (!value && group != null && !group.allowSwitchOff)) return;
            m_IsOn = value;
            if (value && group != null) group.TurnOthersOff(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        internal void TurnOthersOff(Toggle on, bool notify)
        {
            foreach (var toggle in Engine.Components().OfType<Toggle>().Where(t => t.group == this && t != on && t.m_IsOn && t.gameObject.activeInHierarchy).ToArray())
            {
                toggle.m_IsOn = false;
                if (notify) toggle.onValueChanged.Invoke(false);
            }
        }
    }
}
