// Stand-in for the Unity engine's UI components (UnityEngine.UI): Text, Image, Button and Toggle
// are MonoBehaviours, as in the engine. A click is onClick.Invoke(); a new isOn invokes
// onValueChanged. Nothing is drawn: the player prints them.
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
        bool m_IsOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
