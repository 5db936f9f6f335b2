/*
 * Makes a police character chase the player once caught: this object's trigger starts the chase,
 * and Update steers the separate Alis object with its NavMeshAgent until Alis is within the
 * agent's stopping distance. The chase stops when NotDead is false, when CaughtFalse is called, or
 * once when the target's playerhealth reports PlayerDied.
 */
using UnityEngine;
using UnityEngine.Events;

public class PoliceShooting : MonoBehaviour
{
    [System.Serializable]
    public class TriggerEvent : UnityEvent { }

    [SerializeField]
    public TriggerEvent Caught_Trigger;
    public GameObject bullet;
    public GameObject Gun;
    private UnityEngine.AI.NavMeshAgent nav;
    private Animator anim;
    private float distance;
    public bool caught;
    public GameObject Target;
    public GameObject Alis;
    public GameObject BulletAudio;
    public bool NotDead = true;
    float maxvalue = 1f;
    //Use this for initialization
    void Start()
    {
        nav = Alis.GetComponent<UnityEngine.AI.NavMeshAgent>();
    }
    bool Finished = true;
    // Update is called once per frame
    public bool PoliceShoot = true;
    void Update()
    {       
        if (caught && NotDead) {
            Alis.GetComponent<Animator>().SetBool("EnemyMove", true);
            // Distance is measured from this object, not from Alis. Alis keeps its own height in
            // the look point, so it turns only around its vertical axis.
            distance = Vector3.Distance(transform.position, Target.transform.position);
            Alis.transform.LookAt(new Vector3(Target.transform.position.x, Alis.transform.position.y,Target.transform.position.z));
            if (distance <= nav.stoppingDistance)
            {
                Alis.GetComponent<Animator>().SetBool("EnemyMove", false);
                // PoliceShoot is only ever cleared here, on the first arrival within stopping
                // distance.
                if (PoliceShoot) {
                    PoliceShoot = false;
                }
            }
            else
            {
                Alis.GetComponent<Animator>().SetBool("EnemyMove", true);
                nav.SetDestination(Target.transform.position);
            }
        } else if(!NotDead)
        {
            caught = false;
            nav.Stop();
        }
        // This check runs every frame, so Target must be set and carry playerhealth from the first
        // Update on. Finished makes the death stop run once.
        if(Target.transform.gameObject.GetComponent<playerhealth>().PlayerDied && Finished==true)
        {
            Finished = false;
            caught = false;
            NavStop();
        }
    }
    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Player"||obj.tag=="MainChar")
        {
            Caught_Trigger.Invoke();
            Target = obj.gameObject;
          caught = true;
            Alis.GetComponent<Animator>().SetTrigger("Fight");
        }
        if (obj.tag == "Bomb")
        {
            // A bomb empties the health bar and starts EnemyDamage by name on the parent
            // EnemHealth.
            gameObject.GetComponentInParent<EnemHealth>().EnemyHealthIm.fillAmount = 0;
            gameObject.GetComponentInParent<EnemHealth>().StartCoroutine("EnemyDamage", 0);
        }
    }
    public void NavStop() {
        nav.Stop();
    }
    public void CaughtPlayer() {
        caught = true;
    }
    public void CaughtFalse() {
        caught = false;
        Alis.GetComponent<Animator>().SetBool("EnemyMove",false);
        nav.Stop();
    }
   
    
}
