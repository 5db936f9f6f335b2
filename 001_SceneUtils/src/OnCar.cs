using UnityEngine;

/// <summary>
/// Holds the vehicle the player stands by, set and cleared by RidingVehicle's triggers.
/// </summary>
public class OnCar : MonoBehaviour
{
    public GameObject CurrentCar;
}
