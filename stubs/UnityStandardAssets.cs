// Stand-in for Unity's Standard Assets: cross-platform input (reads the engine stand-in's axes) and the
// third-person character scripts (plain holders).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.axes.TryGetValue(name, out float value) ? value : 0;
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour { }

    public class ThirdPersonCharacter : MonoBehaviour
    {
        public bool isHorse = true;
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
        public bool useJoystick = true;
    }
}
