/*
 * Counts the objects inside the trigger whose names contain the name string. Each such object that
 * leaves is reported to GameManager.GameOverIncrement.
 */
using UnityEngine;

public class RoadObjectCount : MonoBehaviour
{
    public string name;
    public int TotalObjectsInside;
    public GameManager Gm;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains(name))
        {
            TotalObjectsInside += 1;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Contains(name))
        {
            TotalObjectsInside -= 1;
            Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            Gm.GameOverIncrement();
        }
    }
    // Use this for initialization
    void Start()
    {

    }
}
