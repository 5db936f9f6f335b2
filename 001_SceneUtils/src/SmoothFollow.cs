using UnityEngine;

// This camera smoothes out rotation around the y-axis and height.
// Horizontal Distance to the target is always fixed.

// There are many different ways to smooth the rotation but doing it this way gives you a lot of control over how the camera behaves.

// For every of those smoothed values we calculate the wanted value and the current value.
// Then we smooth it using the Lerp function.
// Then we apply the smoothed values to the transform's position.

public class SmoothFollow : MonoBehaviour {
    // The target we are following
    public Transform target;
    /// <summary>
    /// Added to the target's yaw; 180 would place the camera in front of the target, looking back
    /// at it.
    /// </summary>
    public float angle = 0f;
    public float distance = 10f;    // the distance in the x-z plane to the target
    // the height we want the camera to be above the target
    public float height = 5.0f;     // the height we want the camera to be above the target
    /// <summary>
    /// Lerp factor per second; with deltaTime 0.02 and damping 2 the height closes 4% of the gap
    /// each frame.
    /// </summary>
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    /// <summary>
    /// Fixed pitch in degrees that overrides the LookAt pitch, so the target can sit off centre
    /// vertically.
    /// </summary>
    public float viewAngle = 24.0f;
    public float rotateSensitivity = 1.0f;

    // Use this for initialization
    void Start () { }
	
	// Update is called once per frame
	void LateUpdate () {
        // Early out if we don't have a target
        if (!target)
            return;

        // Calculate the current rotation angles
  
        float wantedRotationAngle = target.eulerAngles.y + angle; 
        // Only rotation and height are damped; horizontal distance snaps to exactly distance each
        // frame.
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
        
        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
        // Negative forward puts the camera behind; with distance 10 and yaw 0 it sits 10 units
        // along -z from the target.
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the target
        transform.LookAt(target);

        // Roll is forced to zero and pitch to viewAngle, so only the yaw from LookAt survives.
        transform.localEulerAngles = new Vector3(viewAngle, transform.localEulerAngles.y, 0);
    }
}
