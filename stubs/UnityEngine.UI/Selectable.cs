// Stand-in for Unity UI's Selectable, Button and Toggle: interactable state, the target image, the click and value-changed events.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public Image image
        {
            get { return (targetGraphic ?? GetComponent<Graphic>()) as Image; }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Unlike Unity, whose Toggle.onValueChanged is a UnityEvent&lt;bool&gt; that receives the
        /// new state, this event passes no argument.
        /// </summary>
        public UnityEvent onValueChanged = new UnityEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke();
                }
            }
        }
    }
}
