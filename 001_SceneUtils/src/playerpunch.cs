/*
 * Applies a player's punch to any trigger collider it touches, branching on the tag. Enemy gets a
 * hit animation, an optional blood splash and HealthDown damage. Vehicle takes a fixed 0.05
 * through a CarDamage coroutine. Human plays Death and calls DeathIncrement.
 */
using UnityEngine;

public class playerpunch : MonoBehaviour
{
    public float HealthDown = 0.1f;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider obj)
    {
        if(obj.tag == "Enemy")
        {
            obj.gameObject.GetComponent<Animator>().SetTrigger("HitToBody");
            if(obj.gameObject.transform.Find("bloodSplash")!=null)
            { 
            obj.gameObject.transform.Find("bloodSplash").GetComponent<ParticleSystem>().Play();
            }
            obj.gameObject.GetComponent<EnemHealth>().EnemyDamage(HealthDown);
        }
        if(obj.tag=="Vehicle")
        {
            // The vehicle amount is fixed and does not use HealthDown.
            obj.gameObject.GetComponent<CarDamage>().StartCoroutine(obj.gameObject.GetComponent<CarDamage>().EnemyDamage(0.05f));
        }
        if (obj.tag=="Human")
        {
            obj.gameObject.GetComponent<Animator>().SetTrigger("Death");
            obj.gameObject.GetComponent<NormalHuman>().DeathIncrement();
        }
    }
}
