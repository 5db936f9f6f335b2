/*
 * Applies damage to an enemy health bar as a coroutine; when the fill reaches zero it drops the
 * enemy under physics and raises kill events checked against GameManager counters, and partial
 * damage can raise a smoke event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class CarDamage : MonoBehaviour {


    bool InvokeBool = true;
  
    [SerializeField]
    public TriggerEvent ThisKilled;

    public TriggerEvent AllKilled;
    public TriggerEvent NoOfKilled;

    public TriggerEvent Fire;
    public TriggerEvent Smoke;

    public int NoKill;
    public GameObject PlayerFighting;
    public Image EnemyHealthIm;

    public GameManager Gm;

    bool canshow = true;


   
    void Start()
    {
        // Looked up by object name; Start must run before any damage is applied.
        Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public IEnumerator EnemyDamage(float hamount)
    {
        EnemyHealthIm.GetComponent<Image>().fillAmount -= hamount;


        // fillAmount is clamped at 0, so overkill still lands exactly on zero.
        if (EnemyHealthIm.GetComponent<Image>().fillAmount == 0)
        {
            
            EnemyHealthIm.GetComponent<Image>().enabled = false;
            gameObject.AddComponent<Rigidbody>();
            gameObject.GetComponent<Rigidbody>().mass = 500;

            EnemyHealthIm.GetComponent<Image>().enabled = false;


            ThisKilled.Invoke();


            // Runs after ThisKilled, so counter changes made by its listeners count here.
            if (Gm.LevelEnemies <= Gm.EnemyDefeated)
            {
                AllKilled.Invoke();
            }


            if (NoKill <= Gm.EnemyDefeated)
            {
                
                NoOfKilled.Invoke();
            }

            

            Fire.Invoke();
            yield return new WaitForSeconds(2);
            

        }
        
        // For example, fill 0.6 hit for 0.15 becomes 0.45, giving smoke one second later.
        if (EnemyHealthIm.GetComponent<Image>().fillAmount >0.4f && EnemyHealthIm.GetComponent<Image>().fillAmount <0.5f)
        {

           yield return new WaitForSeconds(1);
            
            Smoke.Invoke();
        }
    }

    

    [System.Serializable]
    public class TriggerEvent : UnityEvent { }
}
