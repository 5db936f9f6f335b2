using UnityEngine;

/// <summary>
/// A bystander; each one killed counts toward game over.
/// </summary>
public class NormalHuman : MonoBehaviour
{
    public GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void DeathIncrement()
    {
        gm.GameOverIncrement();
    }
}
