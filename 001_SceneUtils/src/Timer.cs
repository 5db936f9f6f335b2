/*
 * Counts a level clock down each frame and shows it as MM:SS text. When it reaches zero, Update
 * fires Time_Over once and stops the countdown by clearing allowTimer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events ;
public class Timer : MonoBehaviour
{
    [System.Serializable] public class TriggerEvent : UnityEvent { }
    [SerializeField] public TriggerEvent Time_Over;

    public Text timerText;
    public float Level_clockTime;
    public bool allowTimer = true;
    public GameManager Gm;
    bool canshow=true;
    void Start()
    {
        Gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    public void LevelTimer()
    {
        // This guard stops the decrement at zero, but one frame's deltaTime can still take the
        // clock slightly below it.
        if (Level_clockTime > 0f)
        {
            Level_clockTime -= Time.deltaTime;
        }
        int seconds,minutes;
        // The value is truncated before it is split, so 125.7 becomes 125, which gives 2 minutes
        // and 5 seconds, shown as 02:05.
        seconds = (int)Level_clockTime % 60;
        minutes = (int)Level_clockTime / 60;
        timerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");

    }
    // Update is called once per frame
    void Update()
    {
        if (allowTimer)
        {
            LevelTimer();
          
            if (Level_clockTime <= 0)
            {
                Time_Over.Invoke();
                if (canshow)
                {
                    canshow = false;
                }
                allowTimer = false;
            }
        }
    }
}
