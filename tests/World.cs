// Shared by the tests: each starts from a fresh world and builds its scene in code, as a scene would hold it.
using System;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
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

    protected static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g.AddComponent<T>();
    }

    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>"GameManager" and "UIController" with a win screen, cameras and one character.</summary>
    protected static GameManager Level(GameObject character = null)
    {
        var gm = Add<GameManager>("GameManager");
        gm.AllKilledComplete = true;
        gm.ThirdPersonCam = Make("ThirdPersonCam", typeof(CameraShake), typeof(v3rdPersonCamera));
        gm.MainCam = Make("MainCam", typeof(Camera), typeof(SmoothFollow));
        gm.PlayerUI = new GameObject("PlayerUI");
        gm.Character = character ?? Make("Character", typeof(vTopDownController));
        var ui = Add<UIController>("UIController");
        ui.Winner = Make("Winner", typeof(EasyTween));
        ui.Character = new[] { gm.Character };
        return gm;
    }

    protected static UIController UI() => GameObject.Find("UIController").GetComponent<UIController>();

    /// <summary>The player as a level holds it: fight, health, animator, controller, hands.</summary>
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

    /// <summary>An enemy with its health bar, animator and capsule, tagged "Enemy".</summary>
    protected static EnemHealth Enemy(string tag = "Enemy")
    {
        var e = Make("Enemy", typeof(Animator), typeof(CapsuleCollider));
        e.tag = tag;
        var health = e.AddComponent<EnemHealth>();
        health.EnemyHealthIm = Add<Image>("EnemyBar");
        return health;
    }

    /// <summary>Counts the event's calls: read [0].</summary>
    protected static int[] Count(UnityEngine.Events.UnityEvent e)
    {
        var n = new int[1];
        e.AddListener(() => n[0]++);
        return n;
    }
}
