// Stand-in for the Unity engine: the UnityAction delegate that UnityEvent listeners use.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
