using UnityEngine;

public class LoadingTimer : MonoBehaviour
{
    public UnityEngine.UI.Slider Bar;
    public UnityEngine.UI.Text Timer;
    // Start is called before the first frame update
    void Start()
    {
        Timer.text = 0 + "";
    }

    // Update is called once per frame
    void Update()
    {
        // Slider value 0.42 shows as "42"; this assumes the slider range is 0 to 1.
        float Time = (Bar.GetComponent<UnityEngine.UI.Slider>().value) * 100;
        Timer.text = Time.ToString("00");
    }
}
