using Invector.CharacterController;
using UnityEngine;
using Xunit;

public class LevelTests : World
{
    [Fact]
    public void J10_LevelGoalsWinTheLevel()
    {
        var gm = Level();
        gm.LevelEnemies = 1; gm.TotalBoxes = 1; gm.TotalChemicals = 1; gm.MissionsTotal = 2;
        PlayerPrefs.SetInt("Level", 1);
        gm.RoadCollider = Make("Road", typeof(RoadObjectCount));
        gm.ChemicalCount = Add<UnityEngine.UI.Text>("Count");
        int[] missions = Count(gm.Mission_Trigger), enemies = Count(gm.Enemies_Trigger), boxes = Count(gm.Boxes_Trigger), chemicals = Count(gm.Chemicals_Trigger);
        int[] won = Count(GameObject.Find("UIController").GetComponent<UIController>().Level_Success);
        Run(0.1f);
        gm.ChemicalBottlesDecrement();
        Assert.Equal("2", gm.ChemicalCount.text);
        gm.ChemicalIncrement();
        gm.BoxesIncrement();
        gm.MissionIncrement();
        Assert.Equal(0, missions[0]);
        gm.MissionIncrement();
        Assert.Equal(0, won[0]);
        gm.EnemyIncrement();
        Assert.Equal((1, 1, 1, 1), (missions[0], enemies[0], boxes[0], chemicals[0]));
        Run(2.05f);
        Assert.Equal(1, won[0]);
        Assert.True(gm.UI.Winner.GetComponent<EasyTween>().open);
        Assert.True(gm.Character.GetComponent<vTopDownController>().LockMovement);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsComplete"));
        Assert.Equal(new[] { 4 }, ConsoliAds.Instance.interstitialsAsked);
        Assert.Contains("LevelProgression|Completed|Level 0", Firebase.Analytics.FirebaseAnalytics.logged);
        Run(3.05f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, gm.Character.GetComponent<vTopDownController>().timeScale);
    }
}
