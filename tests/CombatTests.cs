using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CombatTests : World
{
    static Animator Anim(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).GetComponent<Animator>();

    [Fact]
    public void J13_PunchDefeatsEnemyWrecksAndKillsBystander()
    {
        var gm = Level();
        gm.LevelEnemies = 5;
        gm.GameOverTotal = 3;
        var fight = Player();
        var enemy = Enemy();
        var car = Add<CarDamage>("Car");
        car.tag = "Vehicle";
        car.EnemyHealthIm = Add<Image>("CarBar");
        var human = Make("Human", typeof(Animator), typeof(BoxCollider), typeof(NormalHuman));
        human.tag = "Human";
        Run(0.1f);
        var hand = fight.Hands[0];
        Input.keysDown.Add(KeyCode.P);
        Engine.Frame();
        Assert.True(hand.GetComponent<BoxCollider>().enabled);
        Assert.True(Anim(fight).GetBool("Punch"));
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.Equal(0.9f, enemy.hp, 4);
        Assert.True(Anim(enemy).GetBool("HitToBody"));
        hand.SendMessage("OnTriggerEnter", car.gameObject.AddComponent<BoxCollider>());
        Assert.Equal(0.95f, car.EnemyHealthIm.fillAmount, 4);
        hand.SendMessage("OnTriggerEnter", human.GetComponent<Collider>());
        Assert.True(Anim(human).GetBool("Death"));
        Assert.Equal(1, gm.GameOverScore);
        Run(1.05f);
        Assert.False(hand.GetComponent<BoxCollider>().enabled);
        hand.GetComponent<playerpunch>().HealthDown = 1;
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.True(Anim(enemy).GetBool("Death"));
        Assert.Equal(1, gm.EnemyDefeated);
    }

    [Fact]
    public void J14_VehicleDamageAndWreck()
    {
        var gm = Level();
        gm.LevelEnemies = 2;
        var car = Add<CarDamage>("Car");
        car.EnemyHealthIm = Add<Image>("CarBar");
        car.NoKill = 1;
        int[] thisKilled = Count(car.ThisKilled), allKilled = Count(car.AllKilled), noOfKilled = Count(car.NoOfKilled), fire = Count(car.Fire), smoke = Count(car.Smoke);
        Run(0.1f);
        car.StartCoroutine(car.EnemyDamage(0.55f));
        Run(0.9f);
        Assert.Equal(0, smoke[0]);
        Run(0.2f);
        Assert.Equal(1, smoke[0]);
        car.StartCoroutine(car.EnemyDamage(1f));
        Assert.False(car.EnemyHealthIm.enabled);
        Assert.Equal(500, car.GetComponent<Rigidbody>().mass);
        Assert.Equal((1, 0, 0, 1), (thisKilled[0], allKilled[0], noOfKilled[0], fire[0]));

        gm.EnemyDefeated = 2;
        var last = Add<CarDamage>("Car2");
        last.EnemyHealthIm = Add<Image>("CarBar2");
        last.NoKill = 3;
        allKilled = Count(last.AllKilled); noOfKilled = Count(last.NoOfKilled);
        Run(0.1f);
        last.StartCoroutine(last.EnemyDamage(1f));
        Assert.Equal((1, 0), (allKilled[0], noOfKilled[0]));
    }

    [Fact]
    public void J15_EnemyAttacksDrainPlayerHealth()
    {
        var gm = Level();
        int[] over = Count(UI().GameOverMenu);
        var hud = Add<vHUDController>("HUD");
        hud.damageImage = Add<Image>("Flash");
        hud.damageImage.enabled = false;
        var fight = Player();
        var enemy = Make("Enemy", typeof(Animator), typeof(AudioSource), typeof(enemypunch));
        fight.Enemies.Add(enemy);
        var health = fight.GetComponent<playerhealth>();
        Run(0.1f);
        enemy.SendMessage("OnTriggerEnter", fight.gameObject.AddComponent<CapsuleCollider>());
        Assert.Equal(0.9f, health.hp, 4);
        Assert.Equal(0.9f, health.Health.GetComponent<Image>().fillAmount, 4);
        Assert.True(hud.damaged && hud.damageImage.enabled);
        Assert.False(health.PlayerDied);
        fight.tag = "MainChar";
        enemy.SendMessage("OnTriggerEnter", fight.GetComponent<Collider>());
        Assert.Equal(0f, health.Health.GetComponent<Image>().fillAmount);
        Assert.True(Anim(fight).GetBool("death_d") && Anim(enemy).GetBool("Idle") && health.PlayerDied);
        Assert.False(health.PlayerUI.activeSelf);
        Run(2.9f);
        Assert.Equal(0, over[0]);
        Run(0.2f);
        Assert.Equal(1, over[0]);
        Assert.Contains("LevelProgression|Failed|Level 0", Firebase.Analytics.FirebaseAnalytics.logged);
    }

    [Fact]
    public void J16_ShootingRepeatsAfterEachBullet()
    {
        Level();
        var fight = Player();
        var hand = fight.Hands[0];
        hand.transform.position = new Vector3(1, 2, 0);
        fight.GetComponent<PickObjects>().RightHand = hand;
        fight.bulletRifle = Make("Bullet", typeof(Rigidbody), typeof(BoxCollider), typeof(RifleBullet));
        fight.bulletRifle.SetActive(false);
        var target = Enemy("En");
        Add<ParticleSystem>("bloodSplash", target.gameObject);
        fight.Enemies.Add(target.gameObject);
        Run(0.1f);
        var anim = Anim(fight);
        Input.keysDown.Add(KeyCode.L);
        Engine.Frame();
        Assert.True(anim.GetBool("shoot"));
        anim.SetBool("shoot", false);
        fight.Shooting();
        Assert.False(anim.GetBool("shoot"));
        fight.SendMessage("BulletFire");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(hand.transform.position, bullet.transform.position);
        Assert.Equal(24f, bullet.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(0.5f, target.hp, 4);
        Assert.True(Anim(target).GetBool("HitToBody"));
        fight.Shooting();
        Assert.True(anim.GetBool("shoot"));
        Run(1.05f);
        Assert.True(bullet == null);

        fight.BulletShooting();
        Assert.True(anim.GetBool("Bullet"));
        fight.SendMessage("BulletFire");
        bullet = GameObject.Find("Bullet(Clone)");
        bullet.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        Assert.True(target.transform.Find("bloodSplash").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0f, target.hp);
        Engine.Frame();
        Assert.True(bullet == null);
    }

    [Fact]
    public void J17_SpecialAttackAndDeathZone()
    {
        var gm = Level();
        int[] over = Count(UI().GameOverMenu);
        var fight = Player();
        fight.Air = Add<ParticleSystem>("Air");
        fight.SpecialMoveBtn = Add<Button>("Special");
        var enemy = Enemy();
        gm.TotalLevelEnemies.Add(enemy.gameObject);
        var death = Add<BoxCollider>("Death");
        death.enabled = false;
        death.tag = "Death";
        int[] special = Count(fight.specialMove_Trigger);
        Run(0.1f);
        var shake = gm.ThirdPersonCam.GetComponent<CameraShake>();
        Assert.False(shake.enabled);
        fight.SpecialAttack();
        Assert.True(Anim(fight).GetBool("Special") && enemy.GetComponent<CapsuleCollider>().isTrigger);
        Assert.Equal(1f, shake.shakeDuration);
        Assert.False(fight.SpecialMoveBtn.interactable);
        fight.SpecialAttackWait();
        Assert.True(fight.Air.isPlaying && death.enabled && fight.SpecialMoveBtn.interactable && shake.enabled);
        Assert.False(enemy.GetComponent<CapsuleCollider>().isTrigger);
        Assert.Equal(1, special[0]);
        Run(1.05f);
        Assert.False(death.enabled);

        fight.SendMessage("OnTriggerEnter", death);
        Assert.True(fight.GetComponent<playerhealth>().PlayerDied);
        Run(3.1f);
        Assert.Equal(1, over[0]);
    }

    [Fact]
    public void J18_HammerWeaponsBladeHoseAndDropping()
    {
        Level();
        var fight = Player();
        fight.HammerObject = Make("Hammer", typeof(BoxCollider));
        fight.HammerObject.SetActive(false);
        fight.SwitchBtn = Add<Button>("Switch");
        fight.Punch = Add<Button>("Punch");
        fight.CakeThrowBtn = Add<Button>("Cake");
        fight.Blade = Make("Blade", typeof(SphereCollider), typeof(TweenRotation));
        var hand = new GameObject("RightHand");
        hand.transform.parent = fight.transform;
        fight.GetComponent<PickObjects>().RightHand = hand;
        var hose = Add<ParticleSystem>("WaterShower", hand).gameObject;
        hose.SetActive(false);
        var box = Add<Rigidbody>("Box", hand);
        box.useGravity = false;
        Run(0.1f);

        fight.HammerHit();
        Assert.True(Anim(fight).GetBool("KickT") && fight.HammerObject.GetComponent<BoxCollider>().enabled);
        Run(2.9f);
        Assert.True(fight.HammerObject.GetComponent<BoxCollider>().enabled);
        Run(0.2f);
        Assert.False(fight.HammerObject.GetComponent<BoxCollider>().enabled);

        fight.SwitchWeapon();
        Assert.False(fight.SwitchBtn.interactable || fight.Punch.gameObject.activeSelf || fight.CakeThrowBtn.gameObject.activeSelf);
        fight.HammerUse();
        Assert.True(fight.SwitchBtn.interactable && fight.HammerObject.activeSelf);
        fight.SwitchWeapon();
        fight.HammerUse();
        Assert.True(fight.Punch.gameObject.activeSelf && fight.CakeThrowBtn.gameObject.activeSelf);
        Assert.False(fight.HammerObject.activeSelf);
        fight.GetComponent<vTopDownController>().crouch = true;
        fight.SwitchWeapon();
        Assert.True(fight.Punch.gameObject.activeSelf);

        fight.BladeOn();
        Assert.True(fight.Blade.GetComponent<SphereCollider>().enabled && fight.Blade.GetComponent<TweenRotation>().enabled && Anim(fight).GetBool("Punch"));
        fight.BladeOff();
        Assert.False(fight.Blade.GetComponent<SphereCollider>().enabled || fight.Blade.GetComponent<TweenRotation>().enabled || Anim(fight).GetBool("Punch"));

        fight.WaterHoseOn();
        Assert.True(hose.activeSelf && Anim(fight).GetBool("Shoot"));
        fight.WaterHoseOff();
        Assert.False(hose.activeSelf || Anim(fight).GetBool("Shoot"));

        fight.ThrowObjectsDown();
        Assert.Null(box.transform.parent);
        Assert.True(box.useGravity);
        Assert.Equal(hand.transform, hose.transform.parent);
    }

    [Fact]
    public void J19_LaughKnocksOutEnemiesInRange()
    {
        var gm = Level();
        gm.LevelEnemies = 1;
        var fight = Player();
        fight.LaughAudio = Make("Laugh", typeof(AudioSource));
        var smoke = Add<ParticleSystem>("Smoke", fight.gameObject);
        var enemy = Enemy();
        enemy.gameObject.AddComponent<NavMeshAgent>();
        Add<EnemyFight>("Fist", enemy.gameObject);
        fight.Enemies.Add(enemy.gameObject);
        var human = Make("Human", typeof(Animator));
        fight.Humans.Add(human);
        Run(0.1f);
        fight.LaughJoker();
        Assert.True(Anim(fight).GetBool("Goofy") && fight.LaughAudio.GetComponent<AudioSource>().isPlaying && smoke.isPlaying);
        Run(1.9f);
        Assert.False(Anim(enemy).GetBool("unconscious"));
        Run(0.2f);
        Assert.True(Anim(enemy).GetBool("unconscious") && Anim(human).GetBool("unconscious"));
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(1, gm.EnemyDefeated);
    }

    [Fact]
    public void J20_TaserStunsNearestEnemy()
    {
        var gm = Level();
        var fight = Player();
        var far = Enemy();
        far.transform.position = new Vector3(0, 0, 7);
        var near = Enemy();
        near.transform.position = new Vector3(3, 0, 0);
        gm.TotalLevelEnemies.AddRange(new[] { far.gameObject, near.gameObject });
        var taser = Add<ParticleSystem>("Taser", fight.gameObject);
        var sound = Add<AudioSource>("TaserSound", fight.gameObject);
        var electric = Add<ParticleSystem>("Electric", near.gameObject);
        Run(0.1f);
        fight.TaserGun();
        Assert.Equal(near.gameObject, fight.Villian);
        Assert.True(Anim(near).GetBool("Unconcious") && Anim(fight).GetBool("shoot"));
        Assert.Equal(90f, fight.transform.eulerAngles.y, 2);
        fight.TaserParticle();
        Assert.True(taser.isPlaying && electric.isPlaying && sound.isPlaying);
        Assert.Equal(0f, near.hp);
        Run(0.55f);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void J21_DogAttacksUntilEnemyDiesThenHandsOver()
    {
        var gm = Level();
        var fight = Player();
        var enemy = Enemy();
        enemy.transform.position = new Vector3(0, 0, 7);
        gm.TotalLevelEnemies.Add(enemy.gameObject);
        fight.Dog = Make("Dog", typeof(Animator), typeof(NavMeshAgent), typeof(AICharacterControl), typeof(CapsuleCollider), typeof(FollowDog));
        var dog = fight.Dog.GetComponent<FollowDog>();
        dog.enabled = false;
        Run(0.1f);
        fight.SendDogToAttack();
        Assert.Empty(gm.TotalLevelEnemies);
        Assert.Equal(enemy.transform, dog.dog);
        Assert.True(dog.enabled && Anim(dog).GetBool("Attack_d") && !dog.GetComponent<AICharacterControl>().enabled);
        Assert.Equal((1f, 1f), (Anim(dog).GetFloat("Forward"), dog.GetComponent<NavMeshAgent>().stoppingDistance));
        Engine.Frame();
        Assert.Equal(enemy.transform.position, dog.GetComponent<NavMeshAgent>().destination);
        Assert.True(Anim(dog).GetBool("EnemyMove"));

        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Assert.Equal(0.5f, enemy.hp);
        Assert.False(dog.GetComponent<CapsuleCollider>().enabled);
        Run(1.05f);
        Assert.True(dog.GetComponent<CapsuleCollider>().enabled);
        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Assert.Equal(0f, enemy.hp);
        Run(1.05f);
        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Assert.False(dog.enabled || Anim(dog).GetBool("Attack_d"));
        Assert.True(dog.GetComponent<AICharacterControl>().enabled);
        Assert.Equal(2f, dog.GetComponent<NavMeshAgent>().stoppingDistance);
    }

    [Fact]
    public void J21_NoEnemyInRangeLeavesTheDog()
    {
        var gm = Level();
        var fight = Player();
        var enemy = Enemy();
        enemy.transform.position = new Vector3(0, 0, 9);
        gm.TotalLevelEnemies.Add(enemy.gameObject);
        fight.Dog = Make("Dog", typeof(FollowDog));
        fight.Dog.GetComponent<FollowDog>().enabled = false;
        Run(0.1f);
        fight.SendDogToAttack();
        Assert.Single(gm.TotalLevelEnemies);
        Assert.False(fight.Dog.GetComponent<FollowDog>().enabled);
    }

    [Fact]
    public void J22_TriggerMissionsCrouchAndTeleport()
    {
        var gm = Level();
        gm.MissionsTotal = 5;
        var fight = Player();
        int[] one = Count(fight.Mission_One), two = Count(fight.Mission_Two), three = Count(fight.Mission_Three), crouch = Count(fight.Crouch_Trigger);
        fight.DummyCharacter = Make("Dummy", typeof(Animator), typeof(DummyCharacter));
        fight.Warehouse = Add<BoxCollider>("Warehouse").gameObject;
        fight.Warehouse.tag = "Warehouse";
        fight.Warehouse.transform.position = new Vector3(10, 0, 0);
        fight.Cam = gm.MainCam;
        fight.Loading = Add<EasyTween>("Loading");
        fight.NewPos = new GameObject("NewPos");
        fight.NewPos.transform.position = new Vector3(5, 0, 5);
        var enemy = Enemy();
        var human = Add<BoxCollider>("Human");
        human.tag = "Human";
        Run(0.1f);

        var point = Add<BoxCollider>("Point");
        point.tag = "FinalPoint";
        fight.SendMessage("OnTriggerEnter", point);
        Assert.Equal(1, one[0]);
        Assert.Equal(fight.DummyCharacter.transform, gm.MainCam.GetComponent<SmoothFollow>().target);
        Assert.True(Anim(fight.DummyCharacter.transform).GetBool("Walk"));
        Assert.Equal(90f, fight.DummyCharacter.transform.eulerAngles.y, 2);
        fight.DummyCharacter.SendMessage("OnTriggerEnter", fight.Warehouse.GetComponent<Collider>());
        Assert.Equal(1, gm.MissionsCompleted);
        Assert.False(fight.DummyCharacter.activeSelf);
        point.tag = "FinalPoint2";
        fight.SendMessage("OnTriggerEnter", point);
        Assert.Equal(1, two[0]);

        fight.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        fight.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        fight.SendMessage("OnTriggerEnter", human);
        Assert.Equal((1, 1), (fight.Enemies.Count, fight.Humans.Count));
        Assert.False(fight.Detection || fight.slowmoa_active);
        Assert.Equal(enemy.gameObject, fight.CurrentTarget);
        fight.SendMessage("OnTriggerExit", enemy.GetComponent<Collider>());
        fight.SendMessage("OnTriggerExit", human);
        Assert.Equal((0, 0), (fight.Enemies.Count, fight.Humans.Count));
        Assert.True(fight.Detection && fight.slowmoa_active);

        fight.Crouch();
        Assert.Equal((1, 0), (crouch[0], three[0]));
        Run(2.05f);
        Assert.Equal(1, three[0]);

        fight.ChangePosition();
        Assert.True(fight.Loading.open);
        Run(2.05f);
        Assert.Equal(fight.NewPos.transform.position, fight.transform.position);
        Assert.True(fight.Loading.open);
        Run(2.05f);
        Assert.False(fight.Loading.open);
    }

    /// <summary>A thrown chemical bottle, fired by the player named as bulletscript looks it up.</summary>
    static bulletscript Chemical(GameManager gm)
    {
        gm.ThirdPersonCam.SetActive(false);
        var bottle = Make("Chemical", typeof(Rigidbody), typeof(BoxCollider), typeof(bulletscript));
        Add<MeshRenderer>("Mesh", bottle);
        gm.BananaCamera(bottle);
        return bottle.GetComponent<bulletscript>();
    }

    [Fact]
    public void J23_ChemicalThrowTransformsEnemy()
    {
        var gm = Level();
        gm.LevelEnemies = 1;
        Player().name = "3rdPersonControllerMan";
        var enemy = Enemy("En");
        var smoke = Add<ParticleSystem>("GreenSmoke", enemy.gameObject);
        enemy.TransformedEnemy = new GameObject("Transformed");
        enemy.TransformedEnemy.SetActive(false);
        enemy.transform.position = new Vector3(2, 0, 3);
        gm.TotalLevelEnemies.Add(enemy.gameObject);
        var bottle = Chemical(gm);
        bottle.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        Run(0.1f);
        Assert.Equal(GameObject.Find("3rdPersonControllerMan").GetComponent<PlayerFight>(), bottle.Man);
        bottle.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.True(smoke.isPlaying);
        Assert.Empty(gm.TotalLevelEnemies);
        Assert.Equal(0f, bottle.GetComponent<Rigidbody>().velocity.z);
        Assert.False(bottle.GetComponentInChildren<MeshRenderer>().enabled);
        Run(0.75f);
        Assert.True(enemy.gameObject.activeSelf);
        Run(0.1f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.True(enemy.TransformedEnemy.activeSelf);
        Assert.Equal(enemy.transform.position, enemy.TransformedEnemy.transform.position);
        Assert.Equal(1, gm.EnemyDefeated);
        Assert.True(gm.ThirdPersonCam.activeSelf && !gm.MainCam.activeSelf);
        Assert.True(bottle == null);
    }

    [Fact]
    public void J23_ChemicalMissEndsTheShot()
    {
        var gm = Level();
        var wall = Add<BoxCollider>("Wall");
        wall.gameObject.layer = LayerMask.NameToLayer("IgnoreWallClipping");
        var bottle = Chemical(gm);
        Run(0.1f);
        bottle.SendMessage("OnTriggerEnter", wall);
        Engine.Frame();
        Assert.True(bottle == null && gm.ThirdPersonCam.activeSelf);

        bottle = Chemical(gm);
        Run(2.9f);
        Assert.False(gm.ThirdPersonCam.activeSelf);
        Run(0.2f);
        Assert.True(bottle == null && gm.ThirdPersonCam.activeSelf);
        Assert.Null(gm.MainCam.GetComponent<SmoothFollow>().target);
    }
}
