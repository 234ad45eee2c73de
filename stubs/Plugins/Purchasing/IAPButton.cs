// Stand-in for the store's purchase button (Unity IAP): there is no store here, so every purchase fails. Nothing
// here grants the paid (ad-free) state.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public UnityEvent onPurchaseFailed = new UnityEvent();

        /// <summary>Asks the store for the product; with no store the purchase fails.</summary>
        public void Purchase()
        {
            Debug.Log("IAPButton: no store, the purchase failed");
            onPurchaseFailed.Invoke();
        }
    }
}
