using UnityEngine;

public class ThrowObjectsByEnemy : MonoBehaviour
{
    public GameObject Container;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Detaches the container from the thrower and launches it with a fixed velocity change,
    /// independent of its mass.
    /// </summary>
    public void ThrowContainer()
    {
        Container.GetComponent<BoxCollider>().enabled = true;
        Container.transform.parent = null;
        Container.GetComponent<Rigidbody>().useGravity = true;
        // VelocityChange adds 2 up and 7 forward in the thrower's axes, ignoring mass.
        Container.GetComponent<Rigidbody>().AddForce(transform.up * 2, ForceMode.VelocityChange);
        Container.GetComponent<Rigidbody>().AddForce(transform.forward * 7, ForceMode.VelocityChange);
    }
}
