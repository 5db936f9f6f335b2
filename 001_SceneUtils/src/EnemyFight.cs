using UnityEngine;

/// <summary>
/// Fighting part of an enemy, on a child of the object that carries the NavMeshAgent.
/// </summary>
public class EnemyFight : MonoBehaviour
{
    public void NavStop()
    {
        gameObject.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().Stop();
    }
}
