using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy health on a 0–1 bar; hp follows the bar, and the enemy dies once, when the bar reaches 0,
/// counting as defeated and stopping the officer (PoliceShooting) under it.
/// </summary>
public class EnemHealth : MonoBehaviour
{
    public float hp = 1;
    public Image EnemyHealthIm;
    public GameObject TransformedEnemy;
    public GameManager Gm;
    bool Dead;

    void Start()
    {
        Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void EnemyDamage(float amount)
    {
        EnemyHealthIm.fillAmount -= amount;
        hp = EnemyHealthIm.fillAmount;
        if (hp == 0 && !Dead)
        {
            Dead = true;
            gameObject.GetComponent<Animator>().SetTrigger("Death");
            foreach (PoliceShooting police in GetComponentsInChildren<PoliceShooting>()) police.NotDead = false;
            Gm.EnemyIncrement();
        }
    }

    /// <summary>
    /// After a chemical hit the transformed form takes the enemy's place, and the enemy counts as
    /// defeated unless it already died.
    /// </summary>
    public void TransformEnemy()
    {
        TransformedEnemy.transform.position = transform.position;
        TransformedEnemy.SetActive(true);
        gameObject.SetActive(false);
        if (!Dead)
        {
            Dead = true;
            Gm.EnemyIncrement();
        }
    }
}
