// Stand-in for the Unity engine: ISubmitHandler.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
