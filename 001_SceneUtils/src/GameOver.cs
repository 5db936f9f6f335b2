using UnityEngine;

public class GameOver : MonoBehaviour
{
    public GameManager gm; 
    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Clearing both tags makes each thief count at most once and this trigger count only one
    /// thief.
    /// </summary>
    private void OnTriggerEnter(Collider obj)
    {
        if(obj.tag == "Thief")
        {
            gm.GameOverIncrement();
            obj.tag = "Untagged";
            this.gameObject.tag = "Untagged";
        }
    }
}
