// Stand-in for Unity's UI (UnityEngine.UI Text and Button) and for the UnityEngine.EventSystems
// namespace that Ball.cs imports. A text is shown while its object is active.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
