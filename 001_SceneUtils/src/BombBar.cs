/*
 * Fills a progress bar while a plant input is held and raises Bomb_Trigger once the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BombBar : MonoBehaviour {

    [SerializeField]
    public TriggerEvent Bomb_Trigger;

    bool PlantBomb = false;

    public Image BombPlantBar;
    bool BombPlanted = true;

	void Start () {
	
	}

	void Update () {
        // A held button adds 0.002 per frame, so about 500 frames to fill; the B key adds only one
        // step per press.
        if (PlantBomb || Input.GetKeyDown(KeyCode.B))
        {
            BombPlantBar.fillAmount = BombPlantBar.fillAmount + 0.002f;

            if(BombPlantBar.fillAmount == 1 && BombPlanted)
            {
                // Never set back to true, so the trigger fires at most once.
                BombPlanted = false;
                Bomb_Trigger.Invoke();
                
            }
        }
	}

    public void BombPress()
    {
        PlantBomb = true;
        BombPlantBar.gameObject.SetActive(true);
        
    }

    public void BombNotPress()
    {
        PlantBomb = false;
        BombPlantBar.gameObject.SetActive(false);
        BombPlantBar.fillAmount = 0;
    }

    [System.Serializable]
    public class TriggerEvent : UnityEvent { }
}
