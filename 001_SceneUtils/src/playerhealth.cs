/*
 * Tracks a character's health as a 0-to-1 fraction that is mirrored into the fill of the Health
 * image. Damage subtracts the amount and flashes the HUD damage image when a HUD instance exists.
 * Once the fill reaches zero, it plays the death trigger, sets every enemy in PlayerFight.Enemies
 * to idle, hides the player UI and, one second later, reports the death to the GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class playerhealth : MonoBehaviour
{
    public GameManager gm;
    public GameObject PlayerFight;
    public GameObject Health;
    public bool PlayerDied = false;
    public vHUDController hud;
    public GameObject Character;
    public GameObject PlayerUI;
    public float hp = 1;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
      hud = vHUDController.instance;

        if(Character!=null)
        {
            // This object never starts with more health than Character has; for example, with
            // Character at 0.4 this hp drops from 1 to 0.4.
            if(Character.GetComponent<playerhealth>().hp < hp)
            {
                hp = Character.GetComponent<playerhealth>().hp;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public IEnumerator Damage( float amount)
    {
       
            hp -= amount;
            Health.GetComponent<Image>().fillAmount = hp;
            if (hud != null)
            {
                hud.damageImage.enabled = true;
                hud.damaged = true;
            }
          
        
        if (Health.GetComponent<Image>().fillAmount <= 0)
        {
            
            gameObject.GetComponent<Animator>().SetTrigger("death_d");
            foreach (GameObject Enemy in gameObject.GetComponent<PlayerFight>().Enemies)
            {
                Enemy.GetComponent<Animator>().SetBool("Idle", true);
            }
            PlayerUI.SetActive(false);
            PlayerDied = true;
            yield return new WaitForSeconds(1);
            gm.PlayerDied();
        }
    }
}
