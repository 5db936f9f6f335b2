using UnityEngine;

public class TransformMenu : MonoBehaviour
{
    public GameObject Robot;
    public GameObject Truck;
    public GameObject pos;

    public bool ChangeToRobot = true; 
    public void TransformAnimation()
    {
        this.gameObject.transform.position = pos.transform.position;

        // This -90 yaw is undone by the +90 added in cartorobot, so the robot ends with the
        // truck's yaw.
        this.gameObject.transform.eulerAngles = Truck.transform.eulerAngles + new Vector3(0, -90, 0);
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<Animator>().Play("CarToRobot");
        Truck.SetActive(false);
    }
    public void cartorobot()
    {
        
        Robot.transform.position = pos.transform.position;
        Robot.transform.eulerAngles = gameObject.transform.eulerAngles +new Vector3(0, 90, 0);
        Robot.SetActive(true);
        gameObject.SetActive(false);

    }
    public void RobotToCar()
    {

        Truck.SetActive(true);
        Truck.transform.position = gameObject.transform.position;
        Truck.transform.eulerAngles = gameObject.transform.eulerAngles + new Vector3(0, 90, 0);
        gameObject.SetActive(false);
      
    }

}
