using UnityEngine;

public class MainMenuAnimate : MonoBehaviour
{
    public GameObject[] MainMenuBtn;
    /// <summary>
    /// While set, the menu animates on Start; UIController.Back clears it and animates the menu itself.
    /// </summary>
    public bool Starter = true;

    void Start()
    {
        if (Starter)
        {
            MainMenuAnimation();
        }
    }

    public void MainMenuAnimation()
    {
        foreach (var item in MainMenuBtn)
        {
            item.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }
}
