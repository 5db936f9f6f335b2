/*
 * A fired projectile that converts the first enemy it touches. On an "En"-tagged trigger it
 * records that enemy, plays its green smoke, drops it from the GameManager's level enemy list,
 * stops and hides itself, and BloodSplash then waits 0.8 seconds before calling TransformEnemy and
 * destroying the bullet. Touching the IgnoreWallClipping layer, or the 3-second timeout, destroys
 * it sooner, and each of the three destroy paths also calls BananaCameraOff.
 */
using System.Collections;
using UnityEngine;

public class bulletscript : MonoBehaviour
{
    public PlayerFight PF;
    public GameManager Gm;
    GameObject bult;
    public PlayerFight Man;
    public PlayerFight Beast;
    GameObject Enemy;

    void Start()
    {
        // Man is looked up first, and Beast is only searched for when no 3rdPersonControllerMan
        // exists, so Start sets at most one of the two.
        if (GameObject.Find("3rdPersonControllerMan") != null)
        {
            Man = GameObject.Find("3rdPersonControllerMan").GetComponent<PlayerFight>();
        }
        else if (GameObject.Find("3rdPersonController") != null)
        {
            Beast = GameObject.Find("3rdPersonController").GetComponent<PlayerFight>();
        }
        Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The bullet removes itself after 3 seconds if nothing destroyed it earlier and it hit no
        // enemy; a hit leaves it to BloodSplash.
        StartCoroutine(BulletDestroy());
    }

    // Update is called once per frame
    void Update()
    {

       
    }
    public IEnumerator BulletDestroy()
    {

        yield return new WaitForSeconds(3);

        if (gameObject.activeSelf && Enemy == null)
        {
            DestroyImmediate(gameObject);
            Gm.BananaCameraOff();
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        // Enemy works as a latch: once set, further enemy contacts during the 0.8-second wait are
        // ignored.
        if (other.gameObject.tag == "En" && Enemy == null)
        {
            if (Man != null)
            {
                PF = Man.GetComponent<PlayerFight>();
            }
            else if (Beast != null)
            {
                PF = Beast.GetComponent<PlayerFight>();
            }
            Enemy = other.gameObject;
            if (Enemy.transform.Find("GreenSmoke") != null)
            {
                Enemy.transform.Find("GreenSmoke").GetComponent<ParticleSystem>().Play();
            }

            Gm.TotalLevelEnemies.Remove(other.gameObject);
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);

            foreach (MeshRenderer mr in gameObject.GetComponentsInChildren<MeshRenderer>())
            {
                mr.enabled = false;
            }

            StartCoroutine(BloodSplash());
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
        {
            Gm.BananaCameraOff();
            Destroy(gameObject);
        }
    }


	IEnumerator BloodSplash(){

		yield return new WaitForSeconds(0.8f);

        Gm.BananaCameraOff();
        Enemy.GetComponent<EnemHealth>().TransformEnemy();
        Enemy = null;
		Destroy (gameObject);


	}
		





}
