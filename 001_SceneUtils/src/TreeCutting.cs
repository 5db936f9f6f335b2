/*
 * Tracks a tree's health as it takes hits. When health reaches zero, the parent gets a Rigidbody
 * that is pushed and twisted so it falls. The particle effect is then hidden, the game manager's
 * counter is incremented, any minimap item is hidden and Tree_Down fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class TreeCutting : MonoBehaviour
{
    [System.Serializable] public class TriggerEvent : UnityEvent { }
    [SerializeField] public TriggerEvent Tree_Down;
    public GameManager Gm;
    Rigidbody TreeR; 
    public int TreeHealth = 20;
    public ParticleSystem PS;
    /// <summary>
    /// Stays true while the tree stands; the falling hit clears it so later hits do nothing.
    /// </summary>
    bool Broken=true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ApplyDamage()
    {   
        if(Broken)
        {
            // With the default 20, the tree falls on the fourth hit: 15, 10, 5, 0.
            TreeHealth -= 5;
            if(TreeHealth<=0)
            {
                Broken = false;
                TreeR = transform.parent.gameObject.AddComponent<Rigidbody>();
                TreeR.drag = 0.1f;
                TreeR.mass = 100;
                TreeR.AddForce(transform.forward * 4,ForceMode.Impulse);
                TreeR.AddRelativeTorque(Vector3.forward * 1,ForceMode.Impulse);
                gameObject.layer = 0;
                PS.gameObject.SetActive(false);
                Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
                Gm.BoxesIncrement();
                if(gameObject.GetComponent<bl_MiniMapItem>() != null)
                    gameObject.GetComponent<bl_MiniMapItem>().HideItem();
                Tree_Down.Invoke();

            }
        }    
    }
}
