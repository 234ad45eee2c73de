// Stand-in for the Unity engine: UnityEngine.UI.Button.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;

        /// <summary>A tap from the host: clicks only while active, enabled and interactable.</summary>
        internal void Tap()
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}
