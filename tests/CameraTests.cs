/*
 * Exercises the camera and chase behaviours by building small scenes with the inherited World
 * helpers, setting input directly and stepping time through Engine, then asserting positions,
 * angles, flags and animator values. Frame-by-frame effects are checked after single Engine.Frame
 * calls and timed effects after Run spans. Input such as Input.axes and Input.mouseButtonsDown is
 * filled in just before the frame that should read it, and is cleared again when a later step must
 * run without it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.SceneUtils;
using Xunit;

public class CameraTests : World
{
    /// <summary>
    /// Minimal receiver for the marker; it only records the transform it is handed.
    /// </summary>
    class Turret : MonoBehaviour
    {
        public Transform aim;
        /// <summary>
        /// This is private, so only a call made by name can reach it; the assertion on aim shows
        /// that such a call arrived with the marker's own transform.
        /// </summary>
        void SetTarget(Transform target) => aim = target;
    }

    [Fact]
    public void J31_ShakeFollowAndPlaceTarget()
    {
        var shake = Add<CameraShake>("Shake");
        shake.transform.localPosition = new Vector3(1, 2, 3);
        // The shake is switched off and on again after its duration is set, so its enabling logic
        // sees the 0.5 s duration and the starting local position (1, 2, 3).
        shake.enabled = false;
        shake.shakeDuration = 0.5f;
        shake.enabled = true;
        Engine.Frame();
        Assert.NotEqual(new Vector3(1, 2, 3), shake.transform.localPosition);
        // Once 0.5 s have passed, the shake must have put x and z back to 1 and 3 and switched
        // itself off.
        Run(0.5f);
        Assert.True(shake.transform.localPosition.x == 1 && shake.transform.localPosition.z == 3 && !shake.enabled);

        var follow = Add<SmoothFollow>("Follow");
        follow.target = new GameObject("Car").transform;
        follow.target.position = new Vector3(5, 1, 5);
        // Five seconds let the follower settle: with the car at (5, 1, 5) it ends 5 units above
        // and 10 behind it, pitched 24 degrees down.
        Run(5f);
        Assert.Equal("(5.00, 6.00, -5.00)", follow.transform.position.ToString());
        Assert.Equal(24f, follow.transform.localEulerAngles.x, 2);

        var camera = Add<Camera>("Main");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        var floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(4, 1, 4);
        var marker = Add<PlaceTargetWithMouse>("Marker");
        // The camera looks straight down from (0, 10, 0) over a 4 by 4 floor; one click is
        // expected to move the marker onto that floor and pass it to the turret.
        marker.setTargetOn = Make("Turret", typeof(Turret));
        Input.mousePosition = new Vector3(512, 288, 0);
        Input.mouseButtonsDown.Add(0);
        Engine.Frame();
        Assert.Equal("(0.00, 2.00, 0.00)", marker.transform.position.ToString());
        Assert.Equal(marker.transform, marker.setTargetOn.GetComponent<Turret>().aim);
        // With the floor disabled the same click hits nothing, so the marker must stay where the
        // first click put it.
        floor.enabled = false;
        Input.mouseButtonsDown.Add(0);
        Engine.Frame();
        Assert.Equal("(0.00, 2.00, 0.00)", marker.transform.position.ToString());
    }

    /// <summary>
    /// The camera object is inactive while the orbit script, player and position are set, so the
    /// script's start-up runs with all of them already in place.
    /// </summary>
    static ThirdPersonOrbitCam Orbit()
    {
        var body = Make("Body", typeof(CapsuleCollider));
        var cam = Make("OrbitCam", typeof(Camera));
        cam.SetActive(false);
        var orbit = cam.AddComponent<ThirdPersonOrbitCam>();
        orbit.player = new GameObject("Player").transform;
        orbit.player.parent = body.transform;
        cam.transform.position = new Vector3(0, 1.7f, -3);
        cam.SetActive(true);
        return orbit;
    }

    [Fact]
    public void J31_OrbitCameraSettlesTurnsAndPullsInBehindAWall()
    {
        var orbit = Orbit();
        // Without input, the camera must hold its start position after two seconds.
        Run(2f);
        Assert.Equal("(0.00, 1.70, -3.00)", orbit.transform.position.ToString());
        Input.axes["Mouse X"] = 1;
        Engine.Frame();
        // One frame with Mouse X at 1 is expected to turn angleH by 8 degrees.
        Assert.Equal(8f, orbit.angleH, 3);
        Input.axes.Clear();
        // angleH is reset to 0 so the wall check starts straight behind the player.
        orbit.angleH = 0;
        var wall = Add<BoxCollider>("Wall");
        wall.transform.position = new Vector3(0, 1, -2);
        wall.size = new Vector3(4, 4, 0.2f);
        // The wall spans z -2.1 to -1.9, between the player and the camera at z -3, so the camera
        // is expected to pull in to about z -2.
        Run(2f);
        Assert.Equal(-2f, orbit.transform.position.z, 2);
    }

    [Fact]
    public void J32_ThiefRunsWaypointsAndIsCaught()
    {
        var thief = Make<EnemyRunMechAnim>("Thief", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(AudioSource));
        thief.isAgent = true;
        thief.waypoints = new[] { new GameObject("W0").transform, new GameObject("W1").transform };
        thief.waypoints[1].position = new Vector3(0, 0, 9);
        thief.dog = Make("Dog", typeof(Animator), typeof(ThirdPersonCharacter), typeof(ThirdPersonUserControl)).transform;
        thief.dog.position = new Vector3(-5, 0, 0);
        thief.cam = new GameObject("CaughtCam");
        thief.cam.SetActive(false);
        // Counter for Game_Finish, read at index 0 after the last waypoint.
        int[] finished = Count(thief.Game_Finish);
        var agent = thief.GetComponent<NavMeshAgent>();
        var point = Tagged("Waypoint");
        Engine.Frame();
        Assert.True(Anim(thief).GetBool("Run") && Anim(thief).GetFloat("Speed") == 5);
        // Touching a Waypoint collider halts the agent; the next frame sends it on to waypoint 1
        // at (0, 0, 9).
        Enter(thief, point);
        Assert.True(agent.isStopped);
        Engine.Frame();
        Assert.Equal((thief.waypoints[1].position, false), (agent.destination, agent.isStopped));
        // Reaching the second waypoint ends the run: Game_Finish fires once and the target index
        // stays at 1.
        Enter(thief, point);
        Assert.Equal((1, 1), (finished[0], thief.curretTargetNumber));
        Run(1.05f);
        // About a second later, the dog's horse and joystick flags must both be off.
        Assert.False(thief.dog.GetComponent<ThirdPersonCharacter>().isHorse || thief.dog.GetComponent<ThirdPersonUserControl>().useJoystick);

        // Setting caught takes effect on the next frame, which stops, drops and voices the thief.
        thief.caught = true;
        Engine.Frame();
        Assert.True(thief.GetComponent<Rigidbody>().isKinematic && thief.GetComponent<AudioSource>().isPlaying && agent.isStopped && Anim(thief).GetBool("Fall"));
        Run(2.05f);
        Assert.True(thief.cam.activeSelf && Anim(thief.dog).GetBool("Howl"));
        // Two seconds later the caught camera shows and the dog howls; 90 degrees of yaw points
        // along +x, away from its start at x = -5.
        Assert.Equal(90f, thief.dog.eulerAngles.y, 2);
    }

    [Fact]
    public void J32_DogLoopsAndEscapeStopsSteering()
    {
        var thief = Make<EnemyRunMechAnim>("Runner", typeof(Animator));
        // With Dog set the runner loops: two Waypoint hits bring the index back to 0 instead of
        // finishing.
        thief.Dog = true;
        thief.waypoints = new[] { new GameObject("W0").transform, new GameObject("W1").transform };
        thief.waypoints[1].position = new Vector3(9, 0, 0);
        var point = Tagged("Waypoint");
        Engine.Frame();
        Enter(thief, point);
        Enter(thief, point);
        Assert.Equal(0, thief.curretTargetNumber);
        var last = Tagged("LastWaypoint");
        // LastWaypoint sets the index to 1 and disables that collider; the next frame turns the
        // runner to 90 degrees of yaw, along +x, where waypoint 1 lies.
        Enter(thief, last);
        Assert.Equal((1, false), (thief.curretTargetNumber, last.enabled));
        Engine.Frame();
        Assert.Equal(90f, thief.transform.eulerAngles.y, 2);
        var escape = Tagged("EscapePoint");
        Enter(thief, escape);
        Assert.False(escape.enabled);
        // After the escape point the index is forced back to 0, yet the yaw stays at 90, so the
        // runner no longer steers.
        thief.curretTargetNumber = 0;
        Engine.Frame();
        Assert.Equal(90f, thief.transform.eulerAngles.y, 2);
    }
}
