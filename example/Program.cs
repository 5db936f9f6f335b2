// The host's part: builds one small level from the game's own scripts, as a scene would hold them,
// punches the only enemy until it dies, runs frames and prints what came back.
using System;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

// Engine.Reset empties the world, time, prefs and input, so nothing from an earlier run reaches
// this level.
Engine.Reset();
Engine.buildScenes.AddRange(new[] { "Splash", "Menu", "Level 1" });
UnityEngine.SceneManagement.SceneManager.LoadScene("Level 1");
// EndOfFrame at the start of this frame applies any pending scene change, which destroys root
// objects; since no level object exists yet, the load removes none of them.
Engine.Frame();
PlayerPrefs.SetInt("Level", 1);

// The object is named GameManager because EnemHealth.Start looks the manager up with
// GameObject.Find by that exact name.
var manager = new GameObject("GameManager").AddComponent<GameManager>();
manager.LevelEnemies = 1;
manager.AllKilledComplete = true;

var player = new GameObject("Player");
player.AddComponent<Animator>();
player.AddComponent<vTopDownController>();
player.AddComponent<playerhealth>().Health = new GameObject("Health");
player.GetComponent<playerhealth>().Health.AddComponent<Image>();
var fight = player.AddComponent<PlayerFight>();
var hand = new GameObject("RightHand");
hand.transform.parent = player.transform;
// The hand's collider starts switched off; the loop below lands a punch only when Punching has
// switched it on.
hand.AddComponent<BoxCollider>().enabled = false;
hand.AddComponent<playerpunch>();
fight.Hands = new[] { hand };

var ui = new GameObject("UIController").AddComponent<UIController>();
ui.Winner = new GameObject("Winner");
ui.Winner.AddComponent<EasyTween>();
ui.Character = new[] { player };
ui.Level_Success.AddListener(() => Console.WriteLine("Level_Success fired"));

var enemy = new GameObject("Enemy") { tag = "Enemy" };
enemy.AddComponent<Animator>();
enemy.AddComponent<CapsuleCollider>();
enemy.AddComponent<EnemHealth>().EnemyHealthIm = new GameObject("EnemyHealth").AddComponent<Image>();
// This frame runs Start on the new scripts, so EnemHealth has found its GameManager before the
// first punch reaches it.
Engine.Frame();

int punches = 0;
while (enemy.GetComponent<EnemHealth>().hp > 0)
{
    fight.Punching();
    if (hand.GetComponent<BoxCollider>().enabled)
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<CapsuleCollider>());
    punches++;
    // One second between punches is 50 frames of 0.02 s each.
    Engine.Run(1f);
}
Console.WriteLine($"Enemy died after {punches} punches; death animation: {enemy.GetComponent<Animator>().GetBool("Death")}");
Console.WriteLine($"Enemies defeated: {manager.EnemyDefeated} of {manager.LevelEnemies}");
Engine.Run(2.1f);
Console.WriteLine($"Win screen open: {ui.Winner.GetComponent<EasyTween>().open}; movement locked: {player.GetComponent<vTopDownController>().LockMovement}");
Console.WriteLine($"LevelsComplete: {PlayerPrefs.GetInt("LevelsComplete")}; interstitials asked: {ConsoliAds.Instance.interstitialsAsked.Count}");
Engine.Run(3.1f);
Console.WriteLine($"Time.timeScale after 3 s: {Time.timeScale}");
Console.WriteLine("Analytics: " + string.Join(", ", Firebase.Analytics.FirebaseAnalytics.logged));
