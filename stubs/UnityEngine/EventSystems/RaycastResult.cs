// Stand-in for the Unity engine: RaycastResult, an entry of EventSystem.RaycastAll.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
    }
}
