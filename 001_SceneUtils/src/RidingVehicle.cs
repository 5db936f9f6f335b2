/*
 * Offers a vehicle to ride while the player stands in its trigger: entering shows the SelectBike
 * prompt and registers this object's parent as OnCar.CurrentCar, and leaving hides the prompt and
 * clears it. The OnCar instance is found by object name in Start.
 */
using UnityEngine;

public class RidingVehicle : MonoBehaviour {
    public enum CarType
    {
        Car,Bike
    }
    public CarType C_Type;
    public OnCar OnCarScript;
    public GameObject SelectBike;
	// Use this for initialization
	void Start () {
        OnCarScript = GameObject.Find("OnCar").GetComponent<OnCar>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            SelectBike.SetActive(true);
            OnCarScript.CurrentCar = this.gameObject.transform.parent.gameObject;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            SelectBike.SetActive(false);
            OnCarScript.CurrentCar = null;
        }
    }
}
