/*
 * Drives the player's combat, mission and item behaviours through whole scenes built by the World
 * helpers, checking health values, animator flags, UI state and event counts. Contacts are
 * simulated with Enter and Exit, timers are advanced with Run, and single steps are taken with
 * Engine.Frame. Event firings are tallied in the int arrays returned by Count, read at index 0.
 * Many steps are checked right after a call and again after a Run span, so when a delayed effect
 * lands is part of what is asserted.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CombatTests : World
{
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
        // A tenth of a second passes after setup before any input is given.
        Run(0.1f);
        var hand = fight.Hands[0];
        // P starts a punch, which arms the hand's collider and sets Punch.
        Input.keysDown.Add(KeyCode.P);
        Engine.Frame();
        Assert.True(hand.GetComponent<BoxCollider>().enabled && Anim(fight).GetBool("Punch"));
        Enter(hand, enemy);
        // One punch leaves the enemy at 0.9 and the car's bar at 0.95.
        Assert.Equal(0.9f, enemy.hp, 4);
        Enter(hand, car.gameObject.AddComponent<BoxCollider>());
        Assert.Equal(0.95f, car.EnemyHealthIm.fillAmount, 4);
        // Hitting a Human-tagged bystander plays its Death and adds one to GameOverScore.
        Enter(hand, human);
        Assert.True(Anim(human).GetBool("Death") && gm.GameOverScore == 1);
        Run(1.05f);
        // About a second after the punch, the hand collider is disarmed again.
        Assert.False(hand.GetComponent<BoxCollider>().enabled);
        // With HealthDown raised to 1, two more hits finish the enemy: it plays Death and
        // EnemyDefeated reaches 1.
        hand.GetComponent<playerpunch>().HealthDown = 1;
        Enter(hand, enemy);
        Enter(hand, enemy);
        Assert.True(Anim(enemy).GetBool("Death") && gm.EnemyDefeated == 1);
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
        // 0.55 of damage only starts smoke within a second; the further 1 wrecks the car at once,
        // hiding its bar, setting its mass to 500 and firing ThisKilled and Fire, while AllKilled
        // and NoOfKilled stay at 0.
        car.StartCoroutine(car.EnemyDamage(0.55f));
        Run(1.05f);
        Assert.Equal(1, smoke[0]);
        car.StartCoroutine(car.EnemyDamage(1f));
        Assert.Equal((false, 500f, 1, 0, 0, 1), (car.EnemyHealthIm.enabled, car.GetComponent<Rigidbody>().mass, thisKilled[0], allKilled[0], noOfKilled[0], fire[0]));

        // With EnemyDefeated now matching LevelEnemies at 2, even a zero-damage call raises
        // AllKilled and NoOfKilled once each.
        gm.EnemyDefeated = 2;
        car.StartCoroutine(car.EnemyDamage(0));
        Assert.Equal((1, 1), (allKilled[0], noOfKilled[0]));
    }

    [Fact]
    public void J15_EnemyAttacksDrainPlayerHealth()
    {
        var gm = Level();
        // Counts how often the game-over menu event fires.
        int[] over = Count(UI().GameOverMenu);
        var hud = Add<vHUDController>("HUD");
        hud.damageImage = Add<Image>("Flash");
        var fight = Player();
        var enemy = Make("Enemy", typeof(Animator), typeof(AudioSource), typeof(enemypunch));
        fight.Enemies.Add(enemy);
        var health = fight.GetComponent<playerhealth>();
        Run(0.1f);
        // A contact with a separate collider on the player costs 0.1 of health and flashes the HUD
        // without killing.
        Enter(enemy, fight.gameObject.AddComponent<CapsuleCollider>());
        Assert.True(health.Health.GetComponent<Image>().fillAmount == 0.9f && hud.damaged && !health.PlayerDied);
        // Once the player is tagged MainChar, the same enemy contact empties the bar, plays
        // death_d, idles the enemy and hides PlayerUI.
        fight.tag = "MainChar";
        Enter(enemy, fight);
        Assert.True(health.Health.GetComponent<Image>().fillAmount == 0 && Anim(fight).GetBool("death_d") && Anim(enemy).GetBool("Idle") && !health.PlayerUI.activeSelf);
        // The game-over menu event follows about three seconds after the death.
        Run(3.05f);
        Assert.Equal(1, over[0]);
    }

    [Fact]
    public void J16_ShootingRepeatsAfterEachBullet()
    {
        Level();
        var fight = Player();
        var hand = fight.GetComponent<PickObjects>().RightHand = fight.Hands[0];
        hand.transform.position = new Vector3(1, 2, 0);
        fight.bulletRifle = Make("Bullet", typeof(Rigidbody), typeof(BoxCollider), typeof(RifleBullet));
        fight.bulletRifle.SetActive(false);
        var target = Enemy("En");
        Add<ParticleSystem>("bloodSplash", target.gameObject);
        fight.Enemies.Add(target.gameObject);
        Run(0.1f);
        var anim = Anim(fight);
        // L requests a shot through the shoot flag.
        Input.keysDown.Add(KeyCode.L);
        Engine.Frame();
        Assert.True(anim.GetBool("shoot"));
        // After shoot is cleared by hand, Shooting leaves it off until BulletFire has run, and
        // then sets it again; that is the repeat named by this test.
        anim.SetBool("shoot", false);
        fight.Shooting();
        Assert.False(anim.GetBool("shoot"));
        // BulletFire spawns a clone at the hand moving at 24 along z, and this shot alone drops
        // the target to 0.5 with HitToBody.
        fight.SendMessage("BulletFire");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal((hand.transform.position, 24f), (bullet.transform.position, bullet.GetComponent<Rigidbody>().velocity.z));
        Assert.True(target.hp == 0.5f && Anim(target).GetBool("HitToBody"));
        fight.Shooting();
        Assert.True(anim.GetBool("shoot"));
        // The spawned bullet is expected to be gone about a second later.
        Run(1.05f);
        Assert.True(bullet == null);

        // On the BulletShooting path, damage arrives only when the bullet touches the target: its
        // bloodSplash plays, hp reaches 0, and the bullet is removed on the next frame.
        fight.BulletShooting();
        Assert.True(anim.GetBool("Bullet"));
        fight.SendMessage("BulletFire");
        bullet = GameObject.Find("Bullet(Clone)");
        Enter(bullet, target);
        Assert.True(target.transform.Find("bloodSplash").GetComponent<ParticleSystem>().isPlaying && target.hp == 0);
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
        var death = Tagged("Death");
        death.enabled = false;
        int[] special = Count(fight.specialMove_Trigger);
        Run(0.1f);
        var shake = gm.ThirdPersonCam.GetComponent<CameraShake>();
        // SpecialAttack sets Special, makes the listed enemy's collider a trigger, locks the
        // button and queues a one-second shake.
        fight.SpecialAttack();
        Assert.True(Anim(fight).GetBool("Special") && enemy.GetComponent<CapsuleCollider>().isTrigger && !fight.SpecialMoveBtn.interactable);
        Assert.Equal(1f, shake.shakeDuration);
        // SpecialAttackWait finishes the move: air effect, death zone on, button unlocked, shake
        // started, the special event fired once, and the enemy collider solid again.
        fight.SpecialAttackWait();
        Assert.True(fight.Air.isPlaying && death.enabled && fight.SpecialMoveBtn.interactable && shake.enabled && special[0] == 1);
        Assert.False(enemy.GetComponent<CapsuleCollider>().isTrigger);
        // The death zone stays on for only about a second.
        Run(1.05f);
        Assert.False(death.enabled);

        // Entering the death zone, even with it disabled here, still leads to the game-over menu
        // about three seconds later.
        Enter(fight, death);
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
        var hand = fight.GetComponent<PickObjects>().RightHand = fight.Hands[0];
        var hose = Add<ParticleSystem>("WaterShower", hand).gameObject;
        hose.SetActive(false);
        var box = Add<Rigidbody>("Box", hand);
        box.useGravity = false;
        Run(0.1f);

        // The hammer hit lands late: at 2.9 s KickT is set and the hammer collider is live, and by
        // 3.1 s the collider is off again.
        fight.HammerHit();
        Run(2.9f);
        Assert.True(Anim(fight).GetBool("KickT") && fight.HammerObject.GetComponent<BoxCollider>().enabled);
        Run(0.2f);
        Assert.False(fight.HammerObject.GetComponent<BoxCollider>().enabled);

        // Switching to the hammer hides Punch and CakeThrow and locks Switch until HammerUse
        // unlocks it and shows the hammer.
        fight.SwitchWeapon();
        Assert.False(fight.SwitchBtn.interactable || fight.Punch.gameObject.activeSelf || fight.CakeThrowBtn.gameObject.activeSelf);
        fight.HammerUse();
        Assert.True(fight.SwitchBtn.interactable && fight.HammerObject.activeSelf);
        fight.SwitchWeapon();
        fight.HammerUse();
        // Crouch is set before the third switch, and that switch must bring back Punch and
        // CakeThrow and hide the hammer.
        fight.GetComponent<Invector.vThirdPersonMotor>().crouch = true;
        fight.SwitchWeapon();
        Assert.True(fight.SwitchBtn.interactable && fight.Punch.gameObject.activeSelf && fight.CakeThrowBtn.gameObject.activeSelf && !fight.HammerObject.activeSelf);

        // Blade and hose each turn their effect and animator flag on and off together.
        fight.BladeOn();
        Assert.True(fight.Blade.GetComponent<SphereCollider>().enabled && fight.Blade.GetComponent<TweenRotation>().enabled && Anim(fight).GetBool("Punch"));
        fight.BladeOff();
        Assert.False(fight.Blade.GetComponent<SphereCollider>().enabled || Anim(fight).GetBool("Punch"));

        fight.WaterHoseOn();
        Assert.True(hose.activeSelf && Anim(fight).GetBool("Shoot"));
        fight.WaterHoseOff();
        Assert.False(hose.activeSelf || Anim(fight).GetBool("Shoot"));

        // Dropping unparents the box and turns its gravity back on, while the hose effect stays
        // parented to the hand.
        fight.ThrowObjectsDown();
        Assert.True(box.transform.parent == null && box.useGravity && hose.transform.parent == hand.transform);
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
        // Laughing starts the Goofy animation, audio and smoke at once; the knockout of the listed
        // enemy and human lands about two seconds later.
        fight.LaughJoker();
        Assert.True(Anim(fight).GetBool("Goofy") && fight.LaughAudio.GetComponent<AudioSource>().isPlaying && smoke.isPlaying);
        Run(2.05f);
        // The knocked-out enemy also has its agent stopped and counts toward EnemyDefeated.
        Assert.True(Anim(enemy).GetBool("unconscious") && Anim(human).GetBool("unconscious") && enemy.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(1, gm.EnemyDefeated);
    }

    [Fact]
    public void J20_TaserStunsNearestEnemy()
    {
        var gm = Level();
        var fight = Player();
        // The far enemy sits at distance 7 from the origin and the near one at 3, and the taser is
        // expected to choose the nearer one as Villian.
        var far = Enemy();
        far.transform.position = new Vector3(0, 0, 7);
        var near = Enemy();
        near.transform.position = new Vector3(3, 0, 0);
        gm.TotalLevelEnemies.AddRange(new[] { far.gameObject, near.gameObject });
        var taser = Add<ParticleSystem>("Taser", fight.gameObject);
        var sound = Add<AudioSource>("TaserSound", fight.gameObject);
        var electric = Add<ParticleSystem>("Electric", near.gameObject);
        Run(0.1f);
        // TaserGun picks the target and sets the animations; TaserParticle then plays the effects
        // and drops that target's hp to 0.
        fight.TaserGun();
        Assert.Equal(near.gameObject, fight.Villian);
        Assert.True(Anim(near).GetBool("Unconcious") && Anim(fight).GetBool("shoot"));
        fight.TaserParticle();
        Assert.True(taser.isPlaying && electric.isPlaying && sound.isPlaying && near.hp == 0);
        // The taser sound is stopped within about half a second.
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
        // FollowDog starts disabled, so the enabled check below shows that SendDogToAttack
        // switched it on.
        fight.Dog = Make("Dog", typeof(Animator), typeof(NavMeshAgent), typeof(AICharacterControl), typeof(CapsuleCollider), typeof(FollowDog));
        var dog = fight.Dog.GetComponent<FollowDog>();
        dog.enabled = false;
        Run(0.1f);
        // Sending the dog removes the enemy from TotalLevelEnemies, points FollowDog at it and
        // turns AICharacterControl off; the next frame sets the agent's destination to the enemy.
        fight.SendDogToAttack();
        Assert.Empty(gm.TotalLevelEnemies);
        Assert.True(dog.enabled && dog.dog == enemy.transform && Anim(dog).GetBool("Attack_d") && !dog.GetComponent<AICharacterControl>().enabled);
        Engine.Frame();
        Assert.Equal(enemy.transform.position, dog.GetComponent<NavMeshAgent>().destination);

        // The first bite leaves the enemy at 0.5 and disables the dog's collider, which comes back
        // within about a second.
        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Assert.Equal((0.5f, false), (enemy.hp, dog.GetComponent<CapsuleCollider>().enabled));
        Run(1.05f);
        Assert.True(dog.GetComponent<CapsuleCollider>().enabled);
        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Run(1.05f);
        dog.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        // Once the enemy reaches 0, the dog stops attacking and goes back to AICharacterControl
        // with a stopping distance of 2.
        Assert.True(enemy.hp == 0 && !dog.enabled && !Anim(dog).GetBool("Attack_d") && dog.GetComponent<AICharacterControl>().enabled);
        Assert.Equal(2f, dog.GetComponent<NavMeshAgent>().stoppingDistance);
    }

    [Fact]
    public void J22_TriggerMissionsCrouchAndTeleport()
    {
        var gm = Level();
        gm.MissionsTotal = 5;
        var fight = Player();
        int[] one = Count(fight.Mission_One), two = Count(fight.Mission_Two), three = Count(fight.Mission_Three), crouch = Count(fight.Crouch_Trigger);
        fight.DummyCharacter = Make("Dummy", typeof(Animator), typeof(DummyCharacter));
        fight.Warehouse = Tagged("Warehouse").gameObject;
        fight.Cam = gm.MainCam;
        fight.Loading = Add<EasyTween>("Loading");
        (fight.NewPos = new GameObject("NewPos")).transform.position = new Vector3(5, 0, 5);
        var enemy = Enemy();
        var human = Tagged("Human");
        Run(0.1f);

        var point = Tagged("FinalPoint");
        // Reaching FinalPoint fires Mission_One, makes the dummy walk and retargets the main
        // camera's SmoothFollow to it; the dummy entering the warehouse then completes one mission
        // and hides the dummy.
        Enter(fight, point);
        Assert.True(one[0] == 1 && Anim(fight.DummyCharacter).GetBool("Walk"));
        Assert.Equal(fight.DummyCharacter.transform, gm.MainCam.GetComponent<SmoothFollow>().target);
        Enter(fight.DummyCharacter, fight.Warehouse);
        Assert.True(gm.MissionsCompleted == 1 && !fight.DummyCharacter.activeSelf);
        // Retagging the same point as FinalPoint2 lets a second entry take the other branch.
        point.tag = "FinalPoint2";
        Enter(fight, point);

        // Enemy and Human contacts join the player's lists and clear Detection; the exits remove
        // them and set Detection back.
        Enter(fight, enemy);
        Enter(fight, human);
        Assert.Equal((1, 1, 1, false), (two[0], fight.Enemies.Count, fight.Humans.Count, fight.Detection));
        Exit(fight, enemy);
        Exit(fight, human);
        Assert.Equal((0, 0, true), (fight.Enemies.Count, fight.Humans.Count, fight.Detection));

        // Crouch fires its trigger at once, but Mission_Three only after about two seconds.
        fight.Crouch();
        Assert.Equal((1, 0), (crouch[0], three[0]));
        Run(2.05f);
        Assert.Equal(1, three[0]);

        // ChangePosition opens the loading tween, moves the player to NewPos at z 5 by about 2 s
        // while the tween is still open, and closes it about 2 s after that.
        fight.ChangePosition();
        Assert.True(fight.Loading.open);
        Run(2.05f);
        Assert.True(fight.Loading.open && fight.transform.position.z == 5);
        Run(2.05f);
        Assert.False(fight.Loading.open);
    }

    /// <summary>
    /// Hides the third-person camera and hands a fresh bottle to BananaCamera; the child mesh is
    /// there so its hiding on impact can be checked.
    /// </summary>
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
        Run(2.5f);
        // A hit plays GreenSmoke, takes the enemy off TotalLevelEnemies and hides the bottle mesh;
        // the swap to TransformedEnemy happens between 0.75 and 0.85 s later.
        Enter(bottle, enemy);
        Assert.True(smoke.isPlaying && gm.TotalLevelEnemies.Count == 0 && !bottle.GetComponentInChildren<MeshRenderer>().enabled);
        Run(0.75f);
        Assert.True(enemy.gameObject.activeSelf);
        Run(0.1f);
        // The transformed copy appears at the enemy's position and counts a defeat, the cameras
        // switch back, and the bottle is destroyed.
        Assert.True(!enemy.gameObject.activeSelf && enemy.TransformedEnemy.activeSelf && gm.EnemyDefeated == 1);
        Assert.Equal(enemy.transform.position, enemy.TransformedEnemy.transform.position);
        Assert.True(gm.ThirdPersonCam.activeSelf && !gm.MainCam.activeSelf && bottle == null);
    }

    [Fact]
    public void J23_ChemicalMissEndsTheShot()
    {
        var gm = Level();
        var wall = Add<BoxCollider>("Wall");
        // A wall on the IgnoreWallClipping layer ends the shot: the bottle is gone and the
        // third-person camera is back by the next frame.
        wall.gameObject.layer = LayerMask.NameToLayer("IgnoreWallClipping");
        var bottle = Chemical(gm);
        Run(0.1f);
        Enter(bottle, wall);
        Engine.Frame();
        Assert.True(bottle == null && gm.ThirdPersonCam.activeSelf);

        // A second bottle that hits nothing times out: the camera is still off at 2.9 s, and by
        // 3.1 s the camera is restored and the bottle is gone.
        bottle = Chemical(gm);
        Run(2.9f);
        Assert.False(gm.ThirdPersonCam.activeSelf);
        Run(0.2f);
        Assert.True(bottle == null && gm.ThirdPersonCam.activeSelf);
    }
}
