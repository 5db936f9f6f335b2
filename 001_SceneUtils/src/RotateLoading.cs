using UnityEngine;

public class RotateLoading : MonoBehaviour {
    public float speed;
    // Update is called once per frame
    void Update()
    {
        // Degrees per frame, so the spin rate depends on frame rate; speed 150 gives 2 degrees a
        // frame.
        transform.Rotate(0, 0, speed / 75);

    }
}
