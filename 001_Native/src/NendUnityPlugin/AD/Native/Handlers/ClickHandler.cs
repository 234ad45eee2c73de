/*
 * Click detection for native ad objects, where each handler ends in CallbackClick and so invokes
 * the OnClick delegate. The 2D and 3D variants inherit the per-frame mouse polling of
 * ClickHandlerGO. They answer whether a screen position hits their own collider, using a ray from
 * Camera.main.
 */
using UnityEngine;
using System;

namespace NendUnityPlugin.AD.Native.Handlers {
    internal class ClickHandler : MonoBehaviour
    {
        internal Action OnClick;

        protected void CallbackClick()
        {
            // OnClick must be assigned before a click arrives, because invoking a null delegate
            // throws.
            OnClick();
        }

        private void OnDestroy()
        {
            Common.NendAdLogger.D("ClickHandler#OnDestroy: {0}", gameObject.name);
        }
    }

    [RequireComponent(typeof(Collider2D))]
    internal class ClickHandler2D : ClickHandlerGO
    {    
        protected override bool IsClicked(Vector3 position)
        {
            // Camera.main is null when no camera is tagged MainCamera, and this line then throws.
            Ray ray = Camera.main.ScreenPointToRay(position);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            // Only the first collider the ray meets counts, so another object in front blocks the
            // click.
            return hit.collider != null && gameObject == hit.collider.gameObject;
        }
    }

    [RequireComponent(typeof(Collider))]
    internal class ClickHandler3D : ClickHandlerGO
    {    
        protected override bool IsClicked(Vector3 position)
        {
            Ray ray = Camera.main.ScreenPointToRay(position);
            RaycastHit hit;
            // Physics.Raycast reports only the nearest hit, so a nearer collider makes this false.
            if (Physics.Raycast(ray, out hit) && (hit.collider !=  null))
            {
                if (gameObject == hit.collider.gameObject)
                {
                    return true;
                }
            }
            return false;
        }
    }


}
