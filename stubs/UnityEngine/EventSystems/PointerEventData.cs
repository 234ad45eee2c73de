// Stand-in for the Unity engine: PointerEventData.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
