// Stand-in for the Invector third-person/top-down controller asset: plain holders of what the scripts set.
using UnityEngine;
using UnityEngine.UI;

namespace Invector
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        public bool crouch;
    }
}

namespace Invector.CharacterController
{
    /// <summary>
    /// It only holds these fields; unlike Invector's controller, it moves nothing.
    /// </summary>
    public class vTopDownController : Invector.vThirdPersonMotor
    {
        public bool LockMovement;
        public float timeScale = 1;
    }
}

namespace Invector.vCharacterController { }

public class v3rdPersonCamera : MonoBehaviour
{
    public Transform target;
}

public class vHUDController : MonoBehaviour
{
    public static vHUDController instance;
    public Image damageImage;
    public bool damaged;

    void Awake()
    {
        instance = this;
    }
}
