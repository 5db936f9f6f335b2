/*
 * Moves a fleeing character along a list of waypoints, steering with a NavMeshAgent or by turning
 * to face each waypoint while the Animator plays a run. Update runs the escape step every frame,
 * and trigger hits advance the target index. At the end of the list the index wraps to zero when
 * Dog is set; otherwise Game_Finish fires. Once caught is true, the character falls and a
 * coroutine makes the dog howl and turns on cam.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class EnemyRunMechAnim : MonoBehaviour
{
	[Serializable]
	public class TriggerEvent : UnityEngine.Events.UnityEvent
	{
	}

	[SerializeField]
	public EnemyRunMechAnim.TriggerEvent Game_Finish;

	public GameObject cam;
	public bool caught;
	public bool fell;
	public bool startedRunning;
	public bool escaped;
	public Transform[] waypoints;
	/// <summary>
	/// Index into waypoints of the current target; OnTriggerEnter advances it.
	/// </summary>
	public int curretTargetNumber;
	private Transform _transform;
	public Transform dog;
	public bool dogSpotted;
	private Animator animator;

	public bool isAgent;
	private NavMeshAgent agent;

	public bool Dog;

	void Start()
	{
		animator = GetComponent<Animator>();
		animator.SetTrigger("Run");
		caught = false;
		fell = false;
		startedRunning = false;
		curretTargetNumber = 0;
		_transform = transform;
		dogSpotted = false;
		// agent is fetched only when isAgent is set, and every agent call below checks the same
		// flag.
		if (isAgent) {
			agent = GetComponent<NavMeshAgent> ();
		}

	}

	void Update()
	{
		EscapeRun ();
	}

	void EscapeRun()
	{
		// startedRunning lets Speed be set on the first frame only.
		if (startedRunning == false)
		{
			animator.SetFloat("Speed", 5.0f);
			startedRunning = true;
		}

		if (caught == false)
		{

			if (escaped == false)
			{
				if (isAgent) {
					agent.Resume();
					agent.SetDestination (waypoints [curretTargetNumber].position);
				} else {
					_transform.LookAt (waypoints [curretTargetNumber]);
				}
			}


		}
		else
		{
			// fell makes the kinematic switch, sound and Fall animation run a single time.
			if (fell == false) {
				GetComponent<Rigidbody> ().isKinematic = true;
				if(GetComponent<AudioSource>())
					GetComponent<AudioSource>().Play ();
				animator.SetBool ("Fall", true);
				if (isAgent) {
					agent.Stop ();
				}
				fell = true;
			}
			StartCoroutine (ThiefCaughtCam ());


       
		}
	}


	IEnumerator ThiefCaughtCam()
	{
		yield return new WaitForSeconds (2.0f);
		dog.gameObject.GetComponent<ThirdPersonCharacter>().isHorse = false;
		dog.gameObject.GetComponent<ThirdPersonUserControl>().useJoystick = false;

		dog.gameObject.GetComponent<Animator>().SetTrigger("Howl");
		dog.LookAt (gameObject.transform);
		cam.SetActive (true);

	}

	IEnumerator ThiefRan()
	{
		yield return new WaitForSeconds (1.0f);
		dog.gameObject.GetComponent<ThirdPersonCharacter>().isHorse = false;
		dog.gameObject.GetComponent<ThirdPersonUserControl>().useJoystick = false;


	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == ("Waypoint"))
		{
			Debug.Log ("Next aya");
			if (isAgent) {
				agent.Stop ();
			}

            // With 3 waypoints, hits at index 0 and 1 move to 1 and 2; a hit at index 2 wraps to 0
            // or ends the run.
            if (curretTargetNumber < waypoints.Length - 1)
            {
                curretTargetNumber++;
            }
            else
            {
                if (Dog)
                {
                    curretTargetNumber = 0;
                }
                else
                {
                    Game_Finish.Invoke();
                    StartCoroutine(ThiefRan());
                }
            }
		}

		if (col.gameObject.CompareTag ("LastWaypoint"))
		{
			col.gameObject.GetComponent<Collider> ().enabled = false;
			curretTargetNumber++;
		}

		if (col.gameObject.CompareTag ("EscapePoint"))
		{
			col.gameObject.GetComponent<Collider> ().enabled = false;
			escaped = true;
		}
	}

}
