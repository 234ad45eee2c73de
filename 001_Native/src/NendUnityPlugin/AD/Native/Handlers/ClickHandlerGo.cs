/*
 * Each frame, on release of the primary mouse button, it checks whether any EventSystem raycaster
 * reports a hit at the pointer. If one does, it stops there, so UI on top takes the click.
 * Otherwise it asks the subclass's IsClicked and fires CallbackClick on a hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NendUnityPlugin.AD.Native.Handlers
{
    internal abstract class ClickHandlerGO : ClickHandler
    {
        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 position = Input.mousePosition;
                if (IsPointerOverUIObject(position))
                {
                    return;
                }

                if (IsClicked(position))
                {
                    CallbackClick();
                }
            }
        }

        protected abstract bool IsClicked(Vector3 position);

        static bool IsPointerOverUIObject(Vector3 position)
        {
            // An EventSystem must exist in the scene, or EventSystem.current is null here.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = position;
            var results = new System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            // A single result from any raycaster is enough to count as over UI.
            return 0 < results.Count;
        }
    }
}
