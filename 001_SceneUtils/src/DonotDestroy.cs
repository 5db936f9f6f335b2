using UnityEngine;

public class DonotDestroy : MonoBehaviour {

    public static GameObject instanc;

	// Use this for initialization
	void Start () {
	// The first copy survives scene loads. Copies arriving with later scenes destroy themselves.
	if(instanc == null)
        {
            DontDestroyOnLoad(gameObject);
            instanc = gameObject;
        }
        else
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
