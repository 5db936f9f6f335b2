/*
 * Exercises level gameplay code by building each scene object in code through World's helpers,
 * advancing the engine's simulated clock with Run and Engine.Frame, and reading UnityEvent calls
 * through the counters that Count returns. Each test drives one feature's public methods or
 * trigger messages, then asserts the active flags, counts, PlayerPrefs, ad requests and analytics
 * log lines the feature leaves behind. Fields are assigned and counters attached before the first
 * Run or frame, so anything read or fired at start-up is already in place. World's constructor
 * resets the engine and the shared static state before every test, so counts and logs start empty.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Deriving from World means xUnit's new instance per test also runs World's reset.
/// </summary>
public class LevelTests : World
{
    [Fact]
    public void J10_LevelGoalsWinTheLevelAndReplayUnlocksNothing()
    {
        var gm = Level();
        // The goals are one enemy, one box, one chemical and two missions, so each goal trigger
        // can fire after a single increment, while the win needs both missions.
        gm.LevelEnemies = 1; gm.TotalBoxes = 1; gm.TotalChemicals = 1; gm.MissionsTotal = 2;
        // The LevelsComplete value asserted further down, 2, is one above this stored level, and
        // the replay at the end must leave it at 2.
        PlayerPrefs.SetInt("Level", 1);
        // The road's TotalObjectsInside is what decides whether the box goal may complete.
        var road = Make<RoadObjectCount>("Road");
        gm.RoadCollider = road.gameObject;
        gm.ChemicalCount = Add<Text>("Count");
        // Listeners are attached before Run so that triggers fired during start-up are counted as
        // well.
        int[] missions = Count(gm.Mission_Trigger), enemies = Count(gm.Enemies_Trigger), boxes = Count(gm.Boxes_Trigger), chemicals = Count(gm.Chemicals_Trigger);
        int[] won = Count(UI().Level_Success);
        Run(0.1f);
        // After one bottle decrement the chemical label is expected to read "2".
        gm.ChemicalBottlesDecrement();
        Assert.Equal("2", gm.ChemicalCount.text);
        gm.ChemicalIncrement();
        // With an object still on the road, BoxesIncrement must not fire Boxes_Trigger, as the
        // next assertion checks.
        road.TotalObjectsInside = 1;
        gm.BoxesIncrement();
        Assert.Equal(0, boxes[0]);
        // Once the road is empty, CheckBoxesComplete is what fires the box goal.
        road.TotalObjectsInside = 0;
        gm.CheckBoxesComplete();
        gm.MissionIncrement();
        gm.EnemyIncrement();
        gm.EnemyIncrement();
        // The enemy goal counts 1 after two increments, so reaching the total fires once and going
        // past it does not fire again. Missions are still 0 because only one of the two has been
        // reached.
        Assert.Equal((0, 1, 1, 1), (missions[0], enemies[0], boxes[0], chemicals[0]));
        // 2.1 seconds with one mission still open must not bring the win screen.
        Run(2.1f);
        Assert.Equal(0, won[0]);
        gm.MissionIncrement();
        Assert.Equal(1, missions[0]);
        // The win shows only after a delay. 2.05 seconds after the last mission, Level_Success has
        // fired, the Winner tween is open and the character's movement is locked.
        Run(2.05f);
        Assert.True(won[0] == 1 && gm.UI.Winner.GetComponent<EasyTween>().open && gm.Character.GetComponent<vTopDownController>().LockMovement);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsComplete"));
        // Exactly one interstitial request is expected, made with the argument 4.
        Assert.Equal(new[] { 4 }, ConsoliAds.Instance.interstitialsAsked);
        Assert.Contains("LevelProgression|Completed|Level 0", Firebase.Analytics.FirebaseAnalytics.logged);
        // 3.05 seconds later, both the global time scale and the controller's own timeScale are
        // frozen at 0.
        Run(3.05f);
        Assert.Equal((0f, 0f), (Time.timeScale, gm.Character.GetComponent<vTopDownController>().timeScale));
        // Time is restored so the replayed win can run on the simulated clock.
        Time.timeScale = 1;
        gm.MissionIncrement();
        Run(2.05f);
        // A second win fires Level_Success again (count 2), but LevelsComplete stays at 2.
        Assert.Equal((2, 2), (won[0], PlayerPrefs.GetInt("LevelsComplete")));
    }

    [Fact]
    public void J11_GameOverFromItsSources()
    {
        // GameOverTotal 3 means three separate sources must add up before the game-over menu
        // opens.
        var gm = Level();
        gm.GameOverTotal = 3;
        int[] over = Count(UI().GameOverMenu);
        var thief = Tagged("Thief");
        var goal = Make("Escape", typeof(GameOver));
        var road = Make<RoadObjectCount>("Road");
        // The road object is renamed "Box" before the box collider enters and leaves it.
        road.name = "Box";
        var box = Add<BoxCollider>("Box1");
        var fight = Player();
        var water = Add<BoxCollider>("Water");
        water.gameObject.layer = LayerMask.NameToLayer("Water");
        Run(0.1f);
        // The thief enters the escape trigger twice, yet the score is 1. The first entry untags
        // both thief and goal, so the second entry does not count.
        Enter(goal, thief);
        Enter(goal, thief);
        Assert.Equal(("Untagged", "Untagged", 1), (thief.tag, goal.tag, gm.GameOverScore));
        // A box that enters and then leaves the road brings TotalObjectsInside back to 0 and
        // raises the game-over score to 2.
        Enter(road, box);
        Exit(road, box);
        Assert.Equal((0, 2), (road.TotalObjectsInside, gm.GameOverScore));
        // With two of three sources counted, no game-over menu appears even after the delay.
        Run(2.1f);
        Assert.Equal(0, over[0]);
        gm.ThirdPersonCam.GetComponent<v3rdPersonCamera>().target = fight.transform;
        // The player entering water clears the third-person camera's target and resets the water's
        // layer to 0.
        Enter(fight, water);
        Assert.True(gm.ThirdPersonCam.GetComponent<v3rdPersonCamera>().target == null && water.gameObject.layer == 0);
        Run(2.05f);
        // The menu opens 2.05 seconds after the third source, together with a single interstitial
        // request.
        Assert.Equal((1, 1), (over[0], ConsoliAds.Instance.interstitialsAsked.Count));
        Run(3.05f);
        // A further 3.05 seconds freezes the time scale at 0, as on a win.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void J12_LevelSetUpSlowMotionAndThrownObjectCamera()
    {
        var gm = Level();
        gm.Suspects = new[] { Add<BoxCollider>("S1").gameObject, Add<BoxCollider>("S2").gameObject, Add<BoxCollider>("S3").gameObject };
        // All suspects start with disabled colliders, so the Single assertion shows start-up
        // enables exactly one of the three.
        foreach (var s in gm.Suspects) s.GetComponent<BoxCollider>().enabled = false;
        gm.ChemicalCount = Add<Text>("Count");
        Run(0.1f);
        Assert.Single(gm.Suspects, s => s.GetComponent<BoxCollider>().enabled);
        // At start-up the chemical label reads "3" and Screen.height reports 576.
        Assert.Equal(("3", 576), (gm.ChemicalCount.text, Screen.height));
        Assert.Contains("LevelProgression|Started|Level 0", Firebase.Analytics.FirebaseAnalytics.logged);

        var camera = gm.MainCam.GetComponent<Camera>();
        // The main camera is disabled first, so SlowMoActive is shown to be the call that enables
        // it.
        camera.enabled = false;
        gm.SlowMoActive();
        Assert.True(camera.enabled && !gm.ThirdPersonCam.activeSelf && !gm.PlayerUI.activeSelf);
        // Slow motion halves only the character controller's timeScale, to 0.5.
        Assert.Equal(0.5f, gm.Character.GetComponent<vTopDownController>().timeScale);
        // The player UI returns 2.05 seconds after slow motion starts.
        Run(2.05f);
        Assert.True(gm.PlayerUI.activeSelf);

        var thrown = new GameObject("Banana");
        // The thrown object sits at z 20. 0.1 seconds after BananaCamera, the main camera is
        // expected at z 10, compared to one decimal place.
        thrown.transform.position = new Vector3(0, 0, 20);
        gm.BananaCamera(thrown);
        Run(0.1f);
        Assert.True(gm.MainCam.activeSelf && !gm.ThirdPersonCam.activeSelf);
        Assert.Equal(10f, gm.MainCam.transform.position.z, 1);
        gm.BananaCameraOff();
        // BananaCameraOff puts the controller's timeScale back to 1.
        Assert.Equal(1f, gm.Character.GetComponent<vTopDownController>().timeScale);
    }

    [Fact]
    public void J24_BombPlanting()
    {
        var bomb = Add<BombBar>("Bomb");
        bomb.BombPlantBar = Add<Image>("Bar");
        bomb.BombPlantBar.fillAmount = 0;
        int[] planted = Count(bomb.Bomb_Trigger);
        bomb.BombPress();
        // 9.9 seconds of holding is not enough, and 10.9 seconds is. So planting finishes
        // somewhere in between, with the bar full and Bomb_Trigger fired once.
        Run(9.9f);
        Assert.Equal(0, planted[0]);
        Run(1f);
        Assert.Equal((1f, 1), (bomb.BombPlantBar.fillAmount, planted[0]));
        // Releasing hides the bar and empties it again.
        bomb.BombNotPress();
        Assert.Equal((false, 0f), (bomb.BombPlantBar.gameObject.activeSelf, bomb.BombPlantBar.fillAmount));
    }

    [Fact]
    public void J25_LevelTimerCountsDownAndFiresOnce()
    {
        Level();
        var timer = Add<Timer>("Timer");
        timer.timerText = Add<Text>("Clock");
        // 61.5 seconds is 61 whole seconds, which the first frame shows as 1 minute and 1 second,
        // "01:01".
        timer.Level_clockTime = 61.5f;
        int[] over = Count(timer.Time_Over);
        Engine.Frame();
        Assert.Equal("01:01", timer.timerText.text);
        // After the full 61.5 seconds the clock reads "00:00" and Time_Over has fired once. One
        // more second does not fire it again.
        Run(61.5f);
        Assert.Equal(("00:00", 1), (timer.timerText.text, over[0]));
        Run(1f);
        Assert.Equal(1, over[0]);
    }

    [Fact]
    public void J26_TreeFallsOnTheFourthHit()
    {
        var gm = Level();
        // A road and a box total of 2 let the fallen tree count as one delivered box without
        // completing the box goal.
        gm.RoadCollider = Make("Road", typeof(RoadObjectCount));
        gm.TotalBoxes = 2;
        var tree = Add<TreeCutting>("Trunk", new GameObject("Tree"));
        tree.gameObject.layer = 9;
        tree.PS = Add<ParticleSystem>("Leaves");
        var item = tree.gameObject.AddComponent<bl_MiniMapItem>();
        int[] down = Count(tree.Tree_Down);
        // Three hits leave the parent without a Rigidbody, so the tree only falls on the fourth.
        for (int i = 0; i < 3; i++) tree.ApplyDamage();
        Assert.Null(tree.transform.parent.GetComponent<Rigidbody>());
        tree.ApplyDamage();
        // The fifth hit checks that a fallen tree is not counted again: BoxesDelivered and
        // Tree_Down both stay at 1.
        tree.ApplyDamage();
        var body = tree.transform.parent.GetComponent<Rigidbody>();
        // The fall gives the parent a Rigidbody of mass 100 with z velocity 0.04, moves the trunk
        // to layer 0 and hides the leaves.
        Assert.Equal((100f, 0.04f, 0, false), (body.mass, body.velocity.z, tree.gameObject.layer, tree.PS.gameObject.activeSelf));
        Assert.Equal((1, 1, true), (gm.BoxesDelivered, down[0], item.hidden));
    }

    [Fact]
    public void J27_CheckpointsFireAndFaceThePasser()
    {
        var point = Make<PointsScript>("Point", typeof(Animator), typeof(bl_MiniMapItem));
        int[] passed = Count(point.Point_Invoke);
        var car = Tagged("Car");
        // The point sits at the origin and the car lies along -x from it. In Unity a yaw of 270
        // degrees faces -x, which is what "Pass" is expected to produce.
        car.transform.position = new Vector3(-4, 3, 0);
        // An untagged collider does not trigger the checkpoint.
        Enter(point, Add<BoxCollider>("Rock"));
        Assert.Equal(0, passed[0]);
        Enter(point, car);
        Assert.True(passed[0] == 1 && point.GetComponent<bl_MiniMapItem>().hidden && !point.gameObject.activeSelf);
        point.AnimationPlay("Pass");
        // The yaw is rounded because eulerAngles can carry floating-point noise.
        Assert.Equal((270f, true), ((float)System.Math.Round(point.transform.eulerAngles.y), Anim(point).GetBool("Pass")));
    }

    [Fact]
    public void J28_PoliceChaseCatchStopAndBomb()
    {
        var gm = Level();
        var fight = Player();
        var alis = Make("Police", typeof(Animator), typeof(NavMeshAgent));
        var agent = alis.GetComponent<NavMeshAgent>();
        // A stopping distance of 2 is what separates the player at x 10, which needs moving, from
        // the player at x 1, which does not.
        agent.stoppingDistance = 2;
        var police = Add<PoliceShooting>("Sight", alis);
        police.Alis = alis;
        police.Target = fight.gameObject;
        alis.AddComponent<EnemHealth>().EnemyHealthIm = Add<Image>("Bar");
        int[] caught = Count(police.Caught_Trigger);
        fight.transform.position = new Vector3(10, 0, 0);
        Run(0.1f);
        // The police trigger receives the player's capsule collider, sends Caught_Trigger once and
        // starts the Fight and EnemyMove animations. One frame later the agent heads for the
        // player.
        Enter(police, fight.gameObject.AddComponent<CapsuleCollider>());
        Engine.Frame();
        Assert.True(caught[0] == 1 && police.caught && Anim(alis).GetBool("Fight") && Anim(alis).GetBool("EnemyMove"));
        Assert.Equal(fight.transform.position, agent.destination);
        fight.transform.position = new Vector3(1, 0, 0);
        Engine.Frame();
        Assert.False(Anim(alis).GetBool("EnemyMove"));
        // CaughtFalse clears caught and stops the agent.
        police.CaughtFalse();
        Assert.True(!police.caught && agent.isStopped);

        agent.Resume();
        // A dead player stops the agent on the next frame, even after Resume.
        fight.GetComponent<playerhealth>().PlayerDied = true;
        Engine.Frame();
        Assert.True(agent.isStopped);

        agent.Resume();
        police.CaughtPlayer();
        // A collider tagged "Bomb" entering the sight trigger kills the police: Death is set,
        // EnemyDefeated becomes 1 and the agent stops.
        Enter(police, Tagged("Bomb"));
        fight.transform.position = new Vector3(20, 0, 0);
        Engine.Frame();
        Assert.True(Anim(alis).GetBool("Death") && gm.EnemyDefeated == 1 && agent.isStopped);
        // After death the destination no longer follows the player, who has moved to x 20.
        Assert.NotEqual(fight.transform.position, agent.destination);
    }

    [Fact]
    public void J29_RideAndTransformTruckAndRobot()
    {
        var onCar = Add<OnCar>("OnCar");
        var ride = Add<RidingVehicle>("Seat", new GameObject("Bike"));
        ride.SelectBike = new GameObject("RideButton");
        ride.SelectBike.SetActive(false);
        var player = Tagged("Player");
        Run(0.1f);
        Enter(ride, player);
        // Entering the seat shows the ride button and makes the seat's parent, the bike, the
        // current car. Leaving reverses both.
        Assert.True(ride.SelectBike.activeSelf && onCar.CurrentCar == ride.transform.parent.gameObject);
        Exit(ride, player);
        Assert.True(!ride.SelectBike.activeSelf && onCar.CurrentCar == null);

        var change = Make<Transformation>("Transformer", typeof(Animator));
        // The transformer starts inactive, and TransformAnimation is what activates it.
        change.gameObject.SetActive(false);
        change.Truck = new GameObject("Truck");
        change.Truck.transform.position = new Vector3(3, 0, 4);
        change.Robot = new GameObject("Robot");
        change.Robot.SetActive(false);
        change.Cam = Make("Cam", typeof(v3rdPersonCamera), typeof(EVP.VehicleCameraController));
        change.MyMiniMap = Add<bl_MiniMap>("MiniMap");
        int[] toRobot = Count(change.CarToRobot_Trigger), toCar = Count(change.RobotToCar_Trigger);
        change.TransformAnimation();
        Assert.True(change.gameObject.activeSelf && !change.Truck.activeSelf && Anim(change).playing == "CarToRobot");
        // The conversion steps are driven by sending the method names cartorobot and RobotToCar,
        // as an animation event would.
        change.SendMessage("cartorobot");
        Assert.True(change.Robot.activeSelf && !change.gameObject.activeSelf && toRobot[0] == 1);
        // The robot appears where the truck stood, and the camera and minimap switch to follow the
        // robot.
        Assert.Equal(change.Truck.transform.position, change.Robot.transform.position);
        Assert.True(change.Cam.GetComponent<v3rdPersonCamera>().enabled && !change.Cam.GetComponent<EVP.VehicleCameraController>().enabled && change.MyMiniMap.Target == change.Robot);
        // The robot is moved away before converting back, so the truck's return is tested from a
        // new spot.
        change.Robot.transform.position = new Vector3(8, 0, 0);
        change.TransformAnimation();
        change.SendMessage("RobotToCar");
        Assert.True(change.Truck.activeSelf && !change.Robot.activeSelf && toCar[0] == 1 && Anim(change).playing == "RobotToCar");
        Assert.True(!change.Cam.GetComponent<v3rdPersonCamera>().enabled && change.MyMiniMap.Target == change.Truck);
    }

    [Fact]
    public void J29_MenuTruckTransformsAndRobotWalksBack()
    {
        var menu = Make<TransformMenu>("MenuTransformer", typeof(Animator));
        menu.Truck = new GameObject("Truck");
        menu.Robot = new GameObject("Robot");
        menu.Robot.SetActive(false);
        menu.pos = new GameObject("Pos");
        menu.pos.transform.position = new Vector3(0, 0, 6);
        var walk = menu.Robot.AddComponent<RobotWalk>();
        walk.Robot = menu.Robot; walk.Truck = menu.Truck; walk.pos = menu.pos; walk.pos2 = new GameObject("Pos2");
        menu.Truck.AddComponent<Truck>().temp = menu;
        // TruckMove hides the menu truck, and cartorobot shows the robot at pos, z 6.
        menu.Truck.GetComponent<Truck>().TruckMove();
        Assert.False(menu.Truck.activeSelf);
        menu.SendMessage("cartorobot");
        Assert.True(menu.Robot.activeSelf && !menu.gameObject.activeSelf && menu.Robot.transform.position.z == 6);
        menu.Robot.transform.position = new Vector3(9, 0, 0);
        // After 8.05 seconds the robot has walked back, the truck is shown again and the robot's x
        // is 0.
        Run(8.05f);
        Assert.True(menu.Truck.activeSelf && !menu.Robot.activeSelf && menu.Robot.transform.position.x == 0);
        menu.RobotToCar();
        // RobotToCar moves the truck onto the menu transformer's position.
        Assert.Equal(menu.transform.position, menu.Truck.transform.position);
    }

    [Fact]
    public void J30_EnemyThrowsContainer()
    {
        var thrower = Add<ThrowObjectsByEnemy>("Thrower");
        // A yaw of 90 degrees turns the thrower's forward axis to +x, so the throw's horizontal
        // speed lands on x.
        thrower.transform.eulerAngles = new Vector3(0, 90, 0);
        thrower.Container = Add<Rigidbody>("Container", thrower.gameObject).gameObject;
        thrower.Container.GetComponent<Rigidbody>().useGravity = false;
        thrower.Container.AddComponent<BoxCollider>().enabled = false;
        thrower.ThrowContainer();
        // Throwing unparents the container, enables its collider and turns on gravity. Its
        // velocity, printed with Vector3.ToString, is "(7.00, 2.00, 0.00)".
        Assert.True(thrower.Container.transform.parent == null && thrower.Container.GetComponent<BoxCollider>().enabled && thrower.Container.GetComponent<Rigidbody>().useGravity);
        Assert.Equal("(7.00, 2.00, 0.00)", thrower.Container.GetComponent<Rigidbody>().velocity.ToString());
    }

    [Fact]
    public void J33_ObjectLifetimes()
    {
        var cube = Make("Cube", typeof(CubeDestroy));
        var item = Make("Item", typeof(DestroyItem));
        var blink = Make("Blink", typeof(Image));
        blink.SetActive(false);
        blink.AddComponent<DisableMe>();
        blink.SetActive(true);
        // Total times are 0.55 s, 1.55 s, 3.05 s and 8.05 s. The blink image is off by the first
        // and back on by the second, the cube is gone by the third while the item lives, and the
        // item is gone by the last.
        Run(0.55f);
        Assert.False(blink.GetComponent<Image>().enabled);
        Run(1f);
        Assert.True(blink.GetComponent<Image>().enabled);
        Run(1.5f);
        // Unity's overloaded == reports destroyed objects as null, which is how destruction is
        // checked.
        Assert.True(cube == null && item != null);
        Run(5f);
        Assert.True(item == null);

        var kept = Make("Music", typeof(DonotDestroy));
        Engine.Frame();
        // Build index 2 is "Level 1" in World's scene list. The first DonotDestroy object survives
        // the load.
        Application.LoadLevel(2);
        Engine.Frame();
        var copy = Make("Music", typeof(DonotDestroy));
        Run(0.1f);
        // A second "Music" object is destroyed because the first already holds the static
        // DonotDestroy.instanc, which World clears before each test.
        Assert.True(kept != null && copy == null);
    }
}
