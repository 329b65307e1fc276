// Stand-in for the Unity Standard Assets pieces this code uses but does not hold:
// CrossPlatformInputManager (hands on to Input) and AbstractTargetFollower (the base of camera rigs).
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButton(string name) => UnityEngine.Input.GetButton(name);
    }
}

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : UnityEngine.MonoBehaviour
    {
    }
}
