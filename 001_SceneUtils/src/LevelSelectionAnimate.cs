/*
 * Drives the level-select buttons from the "LevelsComplete" player pref, which defaults to 1. On
 * the first physics step it makes that many buttons interactable. RewardComplete unlocks one more
 * level, and UnlockedAllLevels unlocks every level, saving the new count to the pref and updating
 * the buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
public class LevelSelectionAnimate : MonoBehaviour
{
    public GameObject[] LevelCompletion;
    public GameObject[] LevelSelectionBtn;
    public int LevelsUnlocked;
    bool LevelUpdate = true;
    // Start is called before the first frame update
    void Start()
    {
        LevelUpdate = true;
          
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsComplete", 1);
        
    }
    public void LevelSelectionAnimation()
    {
        foreach (var item in LevelSelectionBtn)
        {
            item.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }
  /// <summary>
  /// Runs once, because LevelUpdate clears; with LevelsComplete 3 it enables buttons 0 to 2, so the
  /// array must have at least that many entries.
  /// </summary>
  private void FixedUpdate()
    {
        if (LevelUpdate == true)
        {
            int levelnumber = PlayerPrefs.GetInt("LevelsComplete",1);
         
            for (int i = 0; i <levelnumber; i++)
            {
                LevelCompletion[i].GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
            LevelUpdate = false;
        }
    }

    public void RewardComplete()
    {
      

        // The check uses the value cached in Start or after an earlier reward; for example, 4 of 5
        // becomes 5, and 5 of 5 stays unchanged.
        if (LevelsUnlocked < LevelCompletion.Length)
        {
            Debug.Log("RewardComplete" + PlayerPrefs.GetInt("LevelsComplete", 1));
            PlayerPrefs.SetInt("LevelsComplete", PlayerPrefs.GetInt("LevelsComplete", 1) + 1);
            Debug.Log("afterRewardComplete" + PlayerPrefs.GetInt("LevelsComplete", 1));
            LevelsUnlocked = PlayerPrefs.GetInt("LevelsComplete", 1);
            Debug.Log(LevelsUnlocked);
            for (int i = 0; i < LevelsUnlocked; i++)
            {
                LevelCompletion[i].GetComponent<UnityEngine.UI.Button>().interactable = true;
     
            }
            FirebaseAnalytics.LogEvent("ShowReward", "RewardGive",
"RewardComplete");
        }
      
    }
    public void UnlockedAllLevels()
    {
        // Saving the array length makes any later RewardComplete do nothing.
        LevelsUnlocked = LevelCompletion.Length;
        PlayerPrefs.SetInt("LevelsComplete", LevelCompletion.Length);
        for (int i = 0; i < LevelCompletion.Length; i++)
        {
            LevelCompletion[i].GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
     
    }
}
