/*
 * Drives the player character's combat and story actions: input or UI calls set Animator triggers,
 * and coroutines later switch hit colliders, particles, sounds and loading tweens on and off.
 * Trigger contacts keep the Enemies and Humans lists current, and most attacks act on those lists
 * or on the GameManager's TotalLevelEnemies. Several actions work in pairs, where one method
 * starts an animation and a second one applies the effect and undoes the state the first one set,
 * such as BulletFire after Shooting or SpecialAttackWait after SpecialAttack.
 */
using Invector.vCharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WaterSample;

public class PlayerFight : MonoBehaviour {
    [System.Serializable]
    public class TriggerEvent : UnityEvent { }

    /// <summary>
    /// Every one of these inspector-assigned events is raised inside this class: Mission_One and
    /// Mission_Two on touching the final points, Mission_Three two seconds after Crouch,
    /// specialMove_Trigger from SpecialAttackWait, FlashBack at the end of FlashBackStart, and
    /// Crouch_Trigger from Crouch.
    /// </summary>
    [SerializeField]
    public TriggerEvent Mission_One;
    public TriggerEvent Mission_Two;
    public TriggerEvent Mission_Three;
    public TriggerEvent specialMove_Trigger;
    public TriggerEvent FlashBack;
    public TriggerEvent Crouch_Trigger;
    /// <summary>
    /// Enemy-tagged objects currently inside this trigger, with no duplicates; OnTriggerEnter adds
    /// them, OnTriggerExit removes them, and shooting and the laugh attack target them.
    /// </summary>
    public List<GameObject> Enemies;
    /// <summary>
    /// Human-tagged objects inside the trigger, kept the same way as Enemies; only the laugh attack
    /// uses them.
    /// </summary>
    public List<GameObject> Humans;
    public ParticleSystem Air;
    public bool slowmoa_active = true;
    public float max = 15;
    /// <summary>
    /// Gate for Shooting: it is cleared when the shoot trigger is set and restored only by
    /// BulletFire, so extra presses before BulletFire runs do nothing.
    /// </summary>
    private bool fireShooting = true;
    private bool BulletfireShooting = true;
    public GameObject bulletRifle;
    private GameObject bult;
    public GameObject DummyCharacter;

    public GameObject Gun;
    public GameObject[] Hands;
    private bool FriendTalkEnable = true;
    public GameManager Gm;
    public BoxCollider SpecialBox;
    /// <summary>
    /// Detection and slowmoa_active go false whenever a new enemy is added, and back to true only
    /// when the Enemies list becomes empty.
    /// </summary>
    public bool Detection = true;
    public EasyTween Loading;
    public GameObject LaughAudio;
    public GameObject CurrentCarDestroy;
    public GameObject NewPos;
    public GameObject HammerObject;
    public GameObject CurrentTarget;
    public Button SwitchBtn, SpecialMoveBtn, Punch, CakeThrowBtn;
    public GameObject Dog, Villian;
    public GameObject Warehouse;
    public GameObject Cam;
    /// <summary>
    /// Weapon is true while the punch and cake buttons are shown. HammerActive true means the next
    /// HammerUse call shows HammerObject.
    /// </summary>
    private bool Weapon = true,HammerActive=true;
    public GameObject Blade;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector value with the GameManager found by object name.
        Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    public void Crouch()
    {
        Crouch_Trigger.Invoke();
        // Mission_Three fires two seconds after the crouch event, through MissionThree.
        StartCoroutine(MissionThree());
    }
    // Update is called once per frame
    void Update ()
    {
        // The L and P keys are shortcuts to the same methods the UI buttons call.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Shooting();
        }
        if(Input.GetKeyDown(KeyCode.P))
        {
            Punching();
        }
        
    }
    public void AnimationPlay(bool truth, string item) {
        gameObject.GetComponent<Animator>().SetBool(item,truth);
    }
    public void Punching() {
        gameObject.GetComponent<Animator>().SetTrigger("Punch");
        // Hand colliders are only on for one second after the punch trigger, so hands register
        // hits only during that window.
        foreach(GameObject h in Hands)
        {
            h.GetComponent<BoxCollider>().enabled = true;
        }
        // Each call starts its own timer, so a punch made within a second of another has its
        // colliders switched off when the earlier timer ends.
        StartCoroutine(HandFalse());
    }
    IEnumerator HandFalse() {
        yield return new WaitForSeconds(1f);
        foreach(GameObject h in Hands)
        {
            h.GetComponent<BoxCollider>().enabled = false;
        }
    }
    public void SpecialAttack()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Special");
        Gm.ThirdPersonCam.GetComponent<CameraShake>().shakeDuration = 1f;
        // Enemy capsules become triggers during the wind-up, and the button stays locked.
        // SpecialAttackWait makes them solid again and unlocks it.
        foreach(GameObject g in Gm.TotalLevelEnemies)
        {
            g.GetComponent<CapsuleCollider>().isTrigger = true;
        }
        SpecialMoveBtn.interactable = false;
    }
    public void SpecialAttackWait()
    {
        Air.Play();
        // The Death box is looked up by object name on each call, and SpecialAttackEnd switches it
        // off one second later.
        SpecialBox = GameObject.Find("Death").GetComponent<BoxCollider>();
        SpecialBox.enabled = true;
        SpecialMoveBtn.interactable = true;
        specialMove_Trigger.Invoke();
        Gm.ThirdPersonCam.GetComponent<CameraShake>().enabled = true;
        foreach (GameObject g in Gm.TotalLevelEnemies)
        {
            g.GetComponent<CapsuleCollider>().isTrigger = false;
        }
        StartCoroutine(SpecialAttackEnd());
    }
    IEnumerator SpecialAttackEnd()
    {
        yield return new WaitForSeconds(1f);        
        SpecialBox.enabled = false;
    }

    public void HammerHit()
    {
        gameObject.GetComponent<Animator>().SetTrigger("KickT");
        // The hammer collider stays on for three seconds, three times the punch window.
        HammerObject.GetComponent<BoxCollider>().enabled = true;  
        StartCoroutine(HammerFalse());
    }
     IEnumerator HammerFalse()
    {
        yield return new WaitForSeconds(3f);
        HammerObject.GetComponent<BoxCollider>().enabled = false;   
     
    }
    
    public void LaughJoker()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Goofy");
        LaughAudio.GetComponent<AudioSource>().Play();
        gameObject.transform.Find("Smoke").GetComponent<ParticleSystem>().Play();
        StartCoroutine(UnconsciousWait());
    }
    IEnumerator UnconsciousWait()
    {
        yield return new WaitForSeconds(2f);  
       // Two seconds after the laugh, every enemy listed at that moment is knocked out, has its
       // navigation stopped and takes 1 damage. Listed humans only play the animation.
       foreach(GameObject en in Enemies)
        {
            en.GetComponent<Animator>().SetTrigger("unconscious");
            en.GetComponentInChildren<EnemyFight>().NavStop();
            en.gameObject.GetComponent<EnemHealth>().EnemyDamage(1f);
        }
        foreach(GameObject hums in Humans)
        {
            hums.GetComponent<Animator>().SetTrigger("unconscious");
        }
    }
    public void BulletShooting() {
        gameObject.GetComponent<Animator>().SetTrigger("Bullet");
    }
    public void SendDogToAttack() {
        // CheckDistance also removes the chosen enemy from TotalLevelEnemies, so a later call
        // sends the dog after a different one.
        GameObject dogL = CheckDistance();
        if (dogL != null) {
            Dog.GetComponent<FollowDog>().enabled = true;
            Dog.GetComponent<Animator>().SetBool("Attack_d", true);
            Dog.GetComponent<Animator>().SetFloat("Forward", 1);
            Dog.GetComponent<FollowDog>().dog = dogL.transform;
            Dog.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1;
            // The AI controller is switched off so that FollowDog alone steers the dog towards the
            // chosen target.
            Dog.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().enabled = false;
        }
    }
    public void BulletFire()
    {
        // Spawns at the right hand and is pushed along the player's forward, after the LookAt
        // below turns the player.
        bult = Instantiate(bulletRifle, gameObject.GetComponent<PickObjects>().RightHand.transform.position, Quaternion.identity);
        bult.SetActive(true);
        Rigidbody bullet_rig = bult.GetComponent<Rigidbody>();
        // The hit does not depend on the bullet: the first listed enemy is turned towards,
        // animated and damaged by 0.5 at once. With no listed enemy, the bullet just flies along
        // the current facing.
        if (Enemies.Count != 0)
        {
            gameObject.transform.LookAt(Enemies[0].transform);
            Enemies[0].GetComponent<Animator>().SetTrigger("HitToBody");
            Enemies[0].GetComponent<EnemHealth>().EnemyDamage(0.5f);
        }
        bullet_rig.AddForce(transform.forward * 1200);

        // Re-opens the Shooting gate, so the next shot can start only after this method has run.
        fireShooting = true;
    }

    public void Shooting()
    {
        if (fireShooting == true)
        {
            fireShooting = false;
            gameObject.GetComponent<Animator>().SetTrigger("shoot");

        }
    }
    public void TaserGun()
    {
        foreach (GameObject g in Gm.TotalLevelEnemies)
        {
            // Villian is only assigned while it is null, so the first enemy found within 6 units
            // is picked. A Villian already set is reused whatever its distance.
            if (Vector3.Distance(this.gameObject.transform.position, g.transform.position) < 6 && Villian == null)
            {
                Villian = g;
             
            }
        }
        if (Villian != null)
        {

            this.gameObject.transform.LookAt(Villian.transform);
            Villian.GetComponent<Animator>().SetTrigger("Unconcious");
        }

        // The shoot animation plays even when no target was found.
        gameObject.GetComponent<Animator>().SetTrigger("shoot");
    }
    public void TaserParticle()
    {
        if (this.gameObject.transform.Find("Taser") != null)
        {
            gameObject.transform.Find("Taser").GetComponent<ParticleSystem>().Play();

        }
        if (Villian != null)
        {
            if (Villian.transform.Find("Electric") != null)
            {
                Villian.transform.Find("Electric").GetComponent<ParticleSystem>().Play();
            }
            // Damage and the Electric effect are applied here, not in TaserGun, so a target picked
            // by TaserGun is hurt only when this method runs.
            Villian.GetComponent<EnemHealth>().EnemyDamage(1);
        }
        
        if (this.gameObject.transform.Find("TaserSound") != null)
        {
            gameObject.transform.Find("TaserSound").GetComponent<AudioSource>().Play();
            Debug.Log("Play hoi");
            // The sound is cut after half a second by TaserSoundOff, which looks up the child
            // again.
            StartCoroutine(TaserSoundOff());
        }
        
    }
    IEnumerator TaserSoundOff()
    {
        yield return new WaitForSeconds(0.5f);
        if (this.gameObject.transform.Find("TaserSound") != null)
        {
            gameObject.transform.Find("TaserSound").GetComponent<AudioSource>().Stop();
            Debug.Log("band hoi");
        }
    } 
    public void ChangePosition() {
        // Timeline: the tween runs, the player jumps to NewPos two seconds later, and the tween
        // runs again two seconds after that, so the move falls between the two tween calls.
        Loading.OpenCloseObjectAnimation();
        StartCoroutine(ChangePositionWait());
    }
    IEnumerator ChangePositionWait() {
        yield return new WaitForSeconds(2f);
        gameObject.transform.position = NewPos.transform.position;
        StartCoroutine(ChangePositionWaitMore());

    }
    IEnumerator ChangePositionWaitMore()
    {
        yield return new WaitForSeconds(2f);
        Loading.OpenCloseObjectAnimation();
    }
    //CheckTheDistance and deteriming the dog
    public GameObject CheckDistance() {
        // Returns the first enemy in list order within 8 units, not the nearest one. Returning
        // right after Remove means the loop never advances over the changed list.
        foreach (GameObject g in Gm.TotalLevelEnemies)
        {
            if (Vector3.Distance(this.gameObject.transform.position, g.transform.position) < 8)
            {
                GameObject s = g;
                Gm.TotalLevelEnemies.Remove(g);
                return s;
               
            }    
        }
        return null;
    }
    public void SwitchWeapon() {
        // The button stays disabled until HammerUse re-enables it.
        SwitchBtn.interactable = false;
        // While crouched, neither branch runs and the button is enabled again.
        if (Weapon && this.gameObject.GetComponent<Invector.vThirdPersonMotor>().crouch != true)
        {
            gameObject.GetComponent<Animator>().SetTrigger("HammerOpen");
            CakeThrowBtn.gameObject.SetActive(false);
            Punch.gameObject.SetActive(false);
            
            // The two non-crouched branches differ only in the buttons they show or hide and in
            // the new value of Weapon. Both set the same HammerOpen trigger.
            Weapon = false;
        }
        else if(gameObject.GetComponent<Invector.vThirdPersonMotor>().crouch != true)
        {
            gameObject.GetComponent<Animator>().SetTrigger("HammerOpen");
            Punch.gameObject.SetActive(true);
            CakeThrowBtn.gameObject.SetActive(true);
            Weapon = true;
        }
        else
        {
            SwitchBtn.interactable = true;
        }
    }
    public void HammerUse()
    {
        // HammerUse toggles: called twice, it shows and then hides HammerObject.
        SwitchBtn.interactable = true;
        if (HammerActive)
        {            
            HammerObject.SetActive(true);
            HammerActive = false;
        }
        else
        {
            HammerObject.SetActive(false);
            HammerActive = true;
        }
    }
  
    private void OnTriggerEnter(Collider other)
    {
        // CurrentTarget follows the latest enemy contact even when that enemy is already listed.
        if (other.gameObject.tag == "Enemy")
        {
            CurrentTarget = other.gameObject;
            if (!Enemies.Contains(other.gameObject)) {
                Enemies.Add(other.gameObject);
                Detection = false;
                slowmoa_active = false;
            }
        }
        // Layer 4 is Unity's built-in Water layer. Touching it counts a game over, detaches the
        // camera, lifts the player to a fixed height and freezes movement.
        if(other.gameObject.layer == 4)
        {
            Debug.Log("Water");
            Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            Gm.GameOverIncrement();
            Gm.ThirdPersonCam.GetComponent<v3rdPersonCamera>().target = null;
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 45.88f,this.gameObject.transform.position.z);
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.gameObject.GetComponent<Invector.CharacterController.vTopDownController>().LockMovement = true;
            // Moving the water object to layer 0 keeps it from triggering this branch again.
            other.gameObject.layer = 0;
        }
        if (other.gameObject.tag == "FinalPoint")
        {
            Mission_One.Invoke();
            // With a DummyCharacter, the follow camera switches to it and it walks towards
            // Warehouse. Without one, only Mission_One fires.
            if (DummyCharacter != null)
            {
                Cam.GetComponent<SmoothFollow>().target = DummyCharacter.transform;
                DummyCharacter.transform.LookAt(Warehouse.transform.position);
                DummyCharacter.GetComponent<Animator>().SetBool("Walk", true);
            }
        }
        if (other.gameObject.tag == "FinalPoint2")
        {
            Mission_Two.Invoke();
        } 
        if(other.gameObject.tag == "Death")
        {
            // Setting hp to 0 before a zero-damage Damage call runs the death path without any
            // extra damage.
            gameObject.GetComponent<playerhealth>().hp = 0;
            gameObject.GetComponent<playerhealth>().StartCoroutine(gameObject.GetComponent<playerhealth>().Damage(0f));
        }
        if(other.gameObject.tag=="Human" && !Humans.Contains(other.gameObject)) {
            Humans.Add(other.gameObject);
        }
    }
    IEnumerator MissionThree()
    {
        yield return new WaitForSeconds(2f);
        Mission_Three.Invoke();
    }
    IEnumerator FireWait()
    {
        yield return new WaitForSeconds(1f);
        CurrentCarDestroy.GetComponent<CarDamage>().StartCoroutine(CurrentCarDestroy.GetComponent<CarDamage>().EnemyDamage(1f));
    }
    private void OnTriggerExit(Collider other)
    {
        // Flags are restored once the last listed enemy leaves.
        if (other.gameObject.tag == "Enemy" && Enemies.Contains(other.gameObject) )
        {
            Enemies.Remove(other.gameObject);
            if (Enemies.Count == 0)
            {
                slowmoa_active = true;
                Detection = true;
            }
        }
        if (other.gameObject.tag == "Human" && Humans.Contains(other.gameObject))
        {
            Humans.Remove(other.gameObject);
        }
    }
    IEnumerator FlashBackStory()
    {
        // Fades, waits two seconds, fades again and then raises FlashBack, four seconds in all.
        yield return new WaitForSeconds(2f);
        Loading.OpenCloseObjectAnimation();
        StartCoroutine(FlashBackStart());
    }
    IEnumerator FlashBackStart()
    {
        yield return new WaitForSeconds(2f);
        Loading.OpenCloseObjectAnimation();
        FlashBack.Invoke();
    }

    public void AnimationToPlay(string anim) {
        gameObject.GetComponent<Animator>().SetTrigger(anim);
    }
    //Dropping the Objects to the Enemies
    public void ThrowObjectsDown() {
         // The drop is delegated to the PickObjects component on this object or one of its
         // children.
         gameObject.GetComponentInChildren<PickObjects>().ObjectsDropped();
    }
    //Water Hose
    public void WaterHoseOn()
    {
        gameObject.GetComponent<Animator>().SetBool("Shoot", true);
        // The WaterShower child is looked up under the right hand on every call. WaterHoseOff does
        // the same lookup to hide it.
        GameObject Waterhose=gameObject.GetComponentInChildren<PickObjects>().RightHand.transform.Find("WaterShower").gameObject;
        Waterhose.SetActive(true);
    }
    public void WaterHoseOff()
    {
        gameObject.GetComponent<Animator>().SetBool("Shoot", false);
        GameObject Waterhose = gameObject.GetComponentInChildren<PickObjects>().RightHand.transform.Find("WaterShower").gameObject;
        Waterhose.SetActive(false);
    }
    //Blade
    public void BladeOn()
    {
        // The blade's collider, spin tween and punch pose are switched together. BladeOff reverses
        // all three.
        Blade.GetComponent<SphereCollider>().enabled = true;
        Blade.GetComponent<TweenRotation>().enabled = true;
        gameObject.GetComponent<Animator>().SetBool("Punch",true);
    }
    public void BladeOff()
    {
        Blade.GetComponent<SphereCollider>().enabled = false;
        Blade.GetComponent<TweenRotation>().enabled = false;
        gameObject.GetComponent<Animator>().SetBool("Punch", false);
    }
   
}
