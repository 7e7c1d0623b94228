// Stand-in for the Unity engine's event system types (UnityEngine.EventSystems) that the UI
// components take; pointer input is not modelled.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }
}
