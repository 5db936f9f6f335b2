using UnityEngine;

public class enemypunch : MonoBehaviour
{
    AudioSource audiosource;

    // Start is called before the first frame update
    void Start()
    {
        audiosource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Player")
        {
            // Damage is a coroutine, so it must be started and not just called. Here it runs on
            // the target's playerhealth.
            obj.gameObject.GetComponent<playerhealth>().StartCoroutine(obj.gameObject.GetComponent<playerhealth>().Damage(0.1f));
        }
        // Starting from hp 1, a 5-point hit empties the bar at once.
        if (obj.tag == "MainChar")
        {
            obj.gameObject.GetComponent<playerhealth>().StartCoroutine(obj.gameObject.GetComponent<playerhealth>().Damage(5));
        }
    }
}
