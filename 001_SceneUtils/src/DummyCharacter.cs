using UnityEngine;

public class DummyCharacter : MonoBehaviour {

    public GameManager gm;
   
	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        // Needs a trigger collider and a Rigidbody on one of the two objects.
        if(other.tag == "Warehouse")
        {
            print("Finish");
            gm.MissionIncrement();
            // Deactivated so the mission advances only once.
            gameObject.SetActive(false);
        }

    }
}
