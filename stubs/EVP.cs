// Stand-in for the EVP vehicle physics asset's camera controller: a component switched on and off.
namespace EVP
{
    public class VehicleCameraController : UnityEngine.MonoBehaviour { }
}
