using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Name : PointsScript
/// Date : 25/10/2016
/// Desc : used to execute points and their animation script
/// </summary>
public class PointsScript : MonoBehaviour
{
    // trigger event gets trigged when the point is passed by the player
    [System.Serializable]
    public class TriggerEvent : UnityEvent { }

    [SerializeField]
    public TriggerEvent Point_Invoke;
    //Holding the game object
    private GameObject CurrentObj;
    //Used to detect whether we need to the destroy functionality
    public bool DestroyItem = true;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    //Detecting the trigger
    //If the script detects with the car or the player then the it will invoke the unityevent and initialize the particle effects
    void OnTriggerEnter(Collider obj)
    {
        // Only the player or a car can activate the point; with DestroyItem it hides its minimap
        // marker and deactivates itself.
        if (obj.tag == "Player" || obj.tag == "Car")
        {
            CurrentObj = obj.gameObject;
            Point_Invoke.Invoke();
            if (DestroyItem)
            {
                gameObject.GetComponent<bl_MiniMapItem>().HideItem();
                this.gameObject.SetActive(false);
            }
        }
    }
    //used for adding the animation.
    public void AnimationPlay(string item)
    {
        // CurrentObj is set only on trigger entry, so this must not be called before something has
        // passed the point.
        Vector3 currentObj;
        //Calculating the position of the player. with respect the localposition we are changing the rotation the animation to good
        currentObj = new Vector3(CurrentObj.transform.position.x, gameObject.transform.position.y, CurrentObj.transform.position.z);
        gameObject.transform.LookAt(currentObj);
        gameObject.GetComponent<Animator>().SetTrigger(item);
    }
   
}
