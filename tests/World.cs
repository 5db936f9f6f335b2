// Shared by the tests: each starts from a fresh world and builds its scene in code, as a scene would hold it.
using System;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    /// <summary>
    /// Registers the scene list once, so build indexes 0 to 3 map to "Splash", "Menu", "Level 1"
    /// and "Level 2". Loads by index and by name both resolve through it.
    /// </summary>
    static World() => Engine.buildScenes.AddRange(new[] { "Splash", "Menu", "Level 1", "Level 2" });

    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the engine and every static the
    /// tests count or read. That way event counts, logs and ad requests start empty.
    /// </summary>
    protected World()
    {
        Engine.Reset();
        Firebase.Analytics.FirebaseAnalytics.logged.Clear();
        ConsoliAds.Instance = new ConsoliAds();
        UIController.BackFromGame = false;
        LogoAnim.OnAnimDone = false;
        DonotDestroy.instanc = null;
    }

    protected static GameObject Make(string name, params Type[] components)
    {
        var g = new GameObject(name);
        foreach (var type in components) g.AddComponent(type);
        return g;
    }

    /// <summary>
    /// T is added last, after the listed components, so the component Awake that Unity runs on
    /// AddComponent can already find them.
    /// </summary>
    protected static T Make<T>(string name, params Type[] components) where T : Component => Make(name, components).AddComponent<T>();

    /// <summary>
    /// A component maps to its GameObject, and anything else is cast to GameObject. Other Object
    /// types throw InvalidCastException.
    /// </summary>
    static GameObject Of(UnityEngine.Object o) => (o as Component)?.gameObject ?? (GameObject)o;

    protected static Animator Anim(UnityEngine.Object o) => Of(o).GetComponent<Animator>();

    /// <summary>What Unity's physics sends when the other collider enters or leaves the target's trigger.</summary>
    protected static void Enter(UnityEngine.Object target, UnityEngine.Object other) => Of(target).SendMessage("OnTriggerEnter", Of(other).GetComponent<Collider>());

    /// <summary>
    /// Mirrors Enter with OnTriggerExit.
    /// </summary>
    protected static void Exit(UnityEngine.Object target, UnityEngine.Object other) => Of(target).SendMessage("OnTriggerExit", Of(other).GetComponent<Collider>());

    /// <summary>
    /// With no parent, the new object stays at the scene root.
    /// </summary>
    protected static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// The object is named after its tag and carries a BoxCollider, so Enter and Exit can pass it
    /// as the other collider.
    /// </summary>
    protected static BoxCollider Tagged(string tag)
    {
        var c = Add<BoxCollider>(tag);
        c.tag = tag;
        return c;
    }

    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>"GameManager" and "UIController" with a win screen, cameras and one character.</summary>
    protected static GameManager Level()
    {
        var gm = Add<GameManager>("GameManager");
        gm.AllKilledComplete = true;
        gm.ThirdPersonCam = Make("ThirdPersonCam", typeof(CameraShake), typeof(v3rdPersonCamera));
        gm.MainCam = Make("MainCam", typeof(Camera), typeof(SmoothFollow));
        gm.PlayerUI = new GameObject("PlayerUI");
        gm.Character = Make("Character", typeof(vTopDownController));
        // The name "UIController" is what UI() looks up.
        var ui = Add<UIController>("UIController");
        ui.Winner = Make("Winner", typeof(EasyTween));
        ui.Character = new[] { gm.Character };
        return gm;
    }

    /// <summary>
    /// GameObject.Find returns the first active object with this name.
    /// </summary>
    protected static UIController UI() => GameObject.Find("UIController").GetComponent<UIController>();

    /// <summary>
    /// Builds a tagged player with health, fight, pickup and one disabled hand collider that
    /// carries playerpunch.
    /// </summary>
    protected static PlayerFight Player()
    {
        var p = Make("Player", typeof(Animator), typeof(vTopDownController), typeof(Rigidbody), typeof(PickObjects));
        p.tag = "Player";
        var health = p.AddComponent<playerhealth>();
        health.Health = Make("Health", typeof(Image));
        health.PlayerUI = new GameObject("PlayerUI");
        var fight = p.AddComponent<PlayerFight>();
        var hand = Add<BoxCollider>("Hand", p);
        hand.enabled = false;
        hand.gameObject.AddComponent<playerpunch>();
        fight.Hands = new[] { hand.gameObject };
        return fight;
    }

    protected static EnemHealth Enemy(string tag = "Enemy")
    {
        var e = Make("Enemy", typeof(Animator), typeof(CapsuleCollider));
        e.tag = tag;
        var health = e.AddComponent<EnemHealth>();
        health.EnemyHealthIm = Add<Image>("EnemyBar");
        return health;
    }

    /// <summary>Counts the event's calls in [0].</summary>
    protected static int[] Count(UnityEngine.Events.UnityEvent e)
    {
        // A one-element array lets the listener increment a value the test still holds, which the
        // test reads as [0].
        var n = new int[1];
        e.AddListener(() => n[0]++);
        return n;
    }
}
