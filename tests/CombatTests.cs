using UnityEngine;
using Xunit;

public class CombatTests : World
{
    [Fact]
    public void J13_PunchDefeatsEnemy()
    {
        var gm = Level();
        gm.LevelEnemies = 5;
        var fight = Player();
        var enemy = Enemy();
        Run(0.1f);
        var hand = fight.Hands[0];
        fight.Punching();
        Assert.True(hand.GetComponent<BoxCollider>().enabled);
        Assert.True(fight.GetComponent<Animator>().GetBool("Punch"));
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.Equal(0.9f, enemy.hp, 4);
        Assert.True(enemy.GetComponent<Animator>().GetBool("HitToBody"));
        Run(1.05f);
        Assert.False(hand.GetComponent<BoxCollider>().enabled);
        hand.GetComponent<playerpunch>().HealthDown = 1;
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        hand.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));
        Assert.Equal(1, gm.EnemyDefeated);
    }
}
