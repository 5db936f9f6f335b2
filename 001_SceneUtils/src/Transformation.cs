using UnityEngine;
using UnityEngine.Events;
public class Transformation : MonoBehaviour
{
    [System.Serializable] public class TriggerEvent : UnityEvent { }
    [SerializeField] public TriggerEvent CarToRobot_Trigger;
    [SerializeField] public TriggerEvent RobotToCar_Trigger;
    public bl_MiniMap MyMiniMap;
    public GameObject Robot;
    public GameObject Truck;
    public GameObject Cam;
    /// <summary>
    /// When this is true, the next TransformAnimation turns the truck into a robot; each call
    /// inverts it.
    /// </summary>
    public bool ChangeToRobot = true; 
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void TransformAnimation()
    {
        if (ChangeToRobot)
        {
            transform.position = Truck.transform.position;
            // The -90 yaw offset pairs with the +90 added when the final model is placed, so the
            // new model ends with the yaw of the one it replaced.
            transform.eulerAngles = Truck.transform.eulerAngles+new Vector3(0,-90,0);
            gameObject.SetActive(true);
            gameObject.GetComponent<Animator>().Play("CarToRobot");
            Truck.SetActive(false);
            ChangeToRobot = false; 
        }
        else
        {
            transform.position =Robot.transform.position;
            transform.eulerAngles = Robot.transform.eulerAngles + new Vector3(0, -90, 0);
            gameObject.SetActive(true);
            gameObject.GetComponent<Animator>().Play("RobotToCar");
            Robot.SetActive(false);
            ChangeToRobot = true;

        }
    }
    public void cartorobot()
    {
        Robot.transform.position = transform.position;
        Robot.transform.eulerAngles = transform.eulerAngles + new Vector3(0, 90, 0);
        // The third-person camera drives the robot and the vehicle camera drives the truck;
        // RobotToCar reverses both flags.
        Cam.GetComponent<v3rdPersonCamera>().enabled = true;
        Cam.GetComponent<EVP.VehicleCameraController>().enabled = false;
        Robot.SetActive(true);

        MyMiniMap.ChangeTarget(Robot);
        gameObject.SetActive(false);
        CarToRobot_Trigger.Invoke();
    }
    public void RobotToCar()
    {

        Truck.SetActive(true);
        MyMiniMap.ChangeTarget(Truck);
        Truck.transform.position = transform.position;
        Truck.transform.eulerAngles = transform.eulerAngles + new Vector3(0, 90, 0);
        Cam.GetComponent<v3rdPersonCamera>().enabled = false;
        Cam.GetComponent<EVP.VehicleCameraController>().enabled = true;
        gameObject.SetActive(false);
        RobotToCar_Trigger.Invoke();
    }
}
