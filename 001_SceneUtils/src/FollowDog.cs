/*
 * Moves this object toward the dog transform each frame, using a NavMeshAgent when one is
 * attached, and handles collisions with objects tagged "Enemy". While it is farther than
 * StoppingDistanceFromEnemy it sets a destination, faces the dog and sets the "EnemyMove" animator
 * flag. Within that range it clears the flag. When it hits an enemy whose hp is above zero, it
 * deals 0.5 damage and turns its own capsule collider off for one second through BiteWait, so
 * contact keeps hurting only once per second. Once the enemy's hp is not above zero, it hands
 * control to AICharacterControl and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FollowDog : MonoBehaviour
{
    Animator animator;
    public Transform dog;
    Transform _transform;
    NavMeshAgent nav;
    public float StoppingDistanceFromEnemy = 5f;
    // Start is called before the first frame update
    void Start()
    {
        // The agent is optional, so nav stays null without one; Update checks the component again
        // before it calls SetDestination.
        if (this.gameObject.GetComponent<NavMeshAgent>() != null)
        {
            nav = this.gameObject.GetComponent<NavMeshAgent>();
        }
        animator = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(_transform.position, dog.position) > StoppingDistanceFromEnemy)
        {
            if (this.gameObject.GetComponent<NavMeshAgent>() != null)
            {
                nav.SetDestination(dog.transform.position);

            }
            animator.SetBool("EnemyMove", true);
            _transform.LookAt(dog.position);
        }
        else
        {
            animator.SetBool("EnemyMove", false);
        }

    }
    private void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.tag == "Enemy")
        {
            Debug.Log("Khaya");
            if (obj.gameObject.GetComponent<EnemHealth>().hp > 0)
            {
                obj.gameObject.GetComponent<EnemHealth>().EnemyDamage(0.5f);
                this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                StartCoroutine(BiteWait());
            }
            else
            {
                this.gameObject.GetComponent<FollowDog>().enabled = false;
                this.gameObject.GetComponent<NavMeshAgent>().stoppingDistance = 2f;
                animator.SetBool("Attack_d", false);
                animator.SetBool("EnemyMove", true);
                this.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().enabled=true;
            }
        }
    }
    IEnumerator BiteWait()
    {
        yield return new WaitForSeconds(1f);
        this.gameObject.GetComponent<CapsuleCollider>().enabled = true;
    }
}
