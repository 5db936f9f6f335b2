using UnityEngine;

public class Truck : MonoBehaviour
{
    public TransformMenu temp;
    

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// temp must be set in the Inspector, or this call throws.
    /// </summary>
    public void TruckMove()
    {
        temp.TransformAnimation();
    }



}
