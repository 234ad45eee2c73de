/*
 * Forwards EventSystem pointer clicks on this object to the shared OnClick callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NendUnityPlugin.AD.Native.Handlers
{
    internal class ClickHandlerUI : ClickHandler, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            CallbackClick();
        }
    }
}
