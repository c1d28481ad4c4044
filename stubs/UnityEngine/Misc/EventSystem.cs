// Stand-in for Unity's EventSystems namespace, which the game imports but does not use: one type so the namespace exists.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
