// Stand-in for the Unity engine: EventSystem, with the standalone input module's Submit.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The first enabled EventSystem on an active object, or null.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (var eventSystem in Engine.Live<EventSystem>())
                    if (eventSystem.enabled) return eventSystem;
                return null;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        /// <summary>Nothing is drawn, so no UI element is ever hit.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        /// <summary>A Submit press goes to the enabled ISubmitHandlers of the selected object.</summary>
        void Update()
        {
            var selected = currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy || !Input.GetButtonDown("Submit")) return;
            foreach (var behaviour in selected.GetComponents<MonoBehaviour>())
            {
                var handler = behaviour as ISubmitHandler;
                if (handler != null && behaviour.isActiveAndEnabled) handler.OnSubmit(new BaseEventData(this));
            }
        }
    }
}
