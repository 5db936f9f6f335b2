using UnityEngine;

/// <summary>
/// Orbit camera that places itself behind the player and, each frame, pulls in toward the pivot
/// until the view to the player is unobstructed.
/// </summary>
public class ThirdPersonOrbitCam : MonoBehaviour {

    public Transform player;    // Player's reference.
    public Vector3 pivotOffset = new Vector3 (0.0f, 1.0f, 0.0f);  // Offset to repoint the camera.
    public Vector3 camOffset   = new Vector3 (0.0f, 0.7f, -3.0f); // Offset to relocate the camera related to the player position.
    public float smooth        = 10f;     // Speed of camera responsiveness.
    public float horizontalAimingSpeed = 400f;   // Horizontal aiming speed.
    public float verticalAimingSpeed = 400f;   // Vertical aiming speed.
    public float maxVerticalAngle = 30f;     // Camera max clamp angle.
    public float minVerticalAngle = -20f;    // Camera min clamp angle.

    public float angleH, angleV = 0f;  // Camera angle internal receiver variables.
    private Transform cam;           // This transform.
    private Vector3 relCameraPos;   // Current camera position relative to the player.
    private float relCameraPosMag;  // Current camera distance to the player.
    private Vector3 smoothPivotOffset;  // Camera current pivot offset on interpolation.
    private Vector3 smoothCamOffset;    // Camera current offset on interpolation.
    private Vector3 targetPivotOffset;  // Camera pivot offset target to iterpolate.
    private Vector3 targetCamOffset;    // Camera offset target to iterpolate.
    private float defaultFOV;   // Default camera Field of View.
    private float targetFOV;    // Target camera Field of View.
    private float targetMaxVerticalAngle;   // Custom camera max vertical clamp angle.
    public float posx;
    public float posz;
    void OnEnable () {
        cam = transform;

        angleH = transform.eulerAngles.y;
        angleV = -transform.eulerAngles.x;

        // Set camera default position.
        cam.rotation = Quaternion.identity;
        // Requires player to be assigned before enabling; the starting distance here becomes the
        // ray length used by ViewingPosCheck.
        relCameraPos = transform.position - player.transform.position;
        // Shortened by 0.5 so the camera-to-player ray stops before reaching the player's own
        // collider.
        relCameraPosMag = relCameraPos.magnitude - 0.5f;


        // Set up references and default values.
        smoothPivotOffset = pivotOffset;
        smoothCamOffset = camOffset;
        defaultFOV = cam.GetComponent<Camera> ().fieldOfView;
        ResetTargetOffsets ();
        ResetFOV ();
        ResetMaxVerticalAngle (); 
    }

    void LateUpdate () 
    {
		// Camera motor
	    
        angleH += Mathf.Clamp(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X"), -1, 1) * horizontalAimingSpeed * Time.deltaTime;

         angleV += Mathf.Clamp(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y"), -1, 1) * verticalAimingSpeed * Time.deltaTime;

        // Set camera orientation.
        angleV = Mathf.Clamp (angleV, minVerticalAngle, targetMaxVerticalAngle);
        // Yaw-only rotation (posx aside) so the pivot offset does not tilt with vertical aim.
        Quaternion camYRotation = Quaternion.Euler (posx, angleH, 0);
        Quaternion aimRotation = Quaternion.Euler (-angleV, angleH, 0);
        cam.rotation = aimRotation;

        // Set FOV.
        cam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView, targetFOV, Time.deltaTime);

        // Test for collision with the environment based on current camera position.
        Vector3 baseTempPosition = player.position + camYRotation * targetPivotOffset;
        Vector3 noCollisionOffset = targetCamOffset;
        // Starts at the farthest offset and steps 0.5 toward the player, e.g. -3.0, -2.5 ... 0,
        // keeping the first clear spot. Only ends if z reaches 0, so a positive targetCamOffset.z
        // skips the loop.
        for(float zOffset = targetCamOffset.z ; zOffset <= 0 ; zOffset += 0.5f)
        {
            noCollisionOffset.z = zOffset;
            // The zOffset == 0 test stops the search at the pivot when no clear spot exists, so
            // the camera never passes in front of the player.
            if ( DoubleViewingPosCheck (baseTempPosition + aimRotation * noCollisionOffset, Mathf.Abs(zOffset)) || zOffset == 0f)
                break;
        }

        // Repostition the camera.
        smoothPivotOffset = Vector3.Lerp (smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);
        // Lerps toward the collision-free offset rather than snapping, so a blocked view eases in
        // over several frames.
        smoothCamOffset = Vector3.Lerp (smoothCamOffset, noCollisionOffset, smooth * Time.deltaTime);

        // Pivot uses yaw-only rotation while the camera offset uses full aim rotation, so the
        // camera orbits around a level pivot.
        cam.position = player.position + camYRotation * smoothPivotOffset + aimRotation * smoothCamOffset;
    }

    /**
	 *	Set camera offsets to custom values.
	 * 	@param	newPivotOffset		Pivot's transform offset from target transform.
	 * 	@param	newCamOffset		Camera's transform offset from target transform.
	 **/
    public void SetTargetOffsets (Vector3 newPivotOffset, Vector3 newCamOffset) {
        targetPivotOffset = newPivotOffset;
        targetCamOffset = newCamOffset;
    }

    /**
	 *	Reset camera offsets to default values.
	 **/
    public void ResetTargetOffsets () {
        targetPivotOffset = pivotOffset;
        targetCamOffset = camOffset;
    }

    /**
	 * Set the Y-offset of the Camera.
	 **/
    public void SetYCamOffset (float y) {
        targetCamOffset.y = y;
    }

    /**
	 * Set camera's Field of View.
	 **/
    public void SetFOV (float customFOV) {
        this.targetFOV = customFOV;
    }
    /**
	 * Reset camera's Field of View to its default value.
	 **/
    public void ResetFOV () {
        this.targetFOV = defaultFOV;
    }

    public void SetMaxVerticalAngle(float angle)
    {
        this.targetMaxVerticalAngle = angle;
    }

    public void ResetMaxVerticalAngle()
    {
        this.targetMaxVerticalAngle = maxVerticalAngle;
    }

    /**
	 * Double check for collisions: concave objects doesn't detect hit from outside, so cast in both directions.
	 **/
    bool DoubleViewingPosCheck (Vector3 checkPos, float offset) {
		// Requires the player's parent to carry a CapsuleCollider; half its height aims the rays
		// at mid-body rather than the feet.
		float playerFocusHeight = player.transform.parent.GetComponent<CapsuleCollider> ().height * 0.5f;
        // Both directions must be clear; a concave mesh hit from inside is only caught by the
        // reverse ray.
        return ViewingPosCheck (checkPos, playerFocusHeight) && ReverseViewingPosCheck (checkPos, playerFocusHeight,offset);
    }

    /**
	 * Check for collision from camera to player.
	 **/
    bool ViewingPosCheck (Vector3 checkPos, float deltaPlayerHeight) {
        RaycastHit hit;
        // If a raycast from the check position to the player hits something...
        if (Physics.Raycast (checkPos, player.position + (Vector3.up * deltaPlayerHeight) - checkPos, out hit, relCameraPosMag))
            // ... if it is not the player...
            if (hit.transform != player && !hit.transform.GetComponent<Collider>().isTrigger ) {
                // This position isn't appropriate.
                return false;
            }

        // If we haven't hit anything or we've hit the player, this is an appropriate position.
        return true; 
    }

    /**
	 * Check for collision from player to camera.
	 **/
    bool ReverseViewingPosCheck (Vector3 checkPos, float deltaPlayerHeight, float maxDistance) {
        RaycastHit hit;
        // If a raycast from the player to the camera hits something...
        if (Physics.Raycast (player.position + (Vector3.up * deltaPlayerHeight), checkPos - player.position, out hit, maxDistance)) {
            // ... if it is not the player...
            if (hit.transform != player && hit.transform != transform && !hit.transform.GetComponent<Collider>().isTrigger)
                // This position isn't appropriate.
                return false;
        }
        // If we haven't hit anything or we've hit the player, this is an appropriate position.
        return true; 
    }

    /**
	 * Get current pivot magnitude, used locomotion to maintain the pivot distance while turning the player.
	 **/
    public float getCurrentPivotMagnitude (Vector3 finalPivotOffset) {
        // Magnitude is already non-negative; Abs has no effect on the result.
        return Mathf.Abs ((finalPivotOffset - smoothPivotOffset).magnitude);
    }
}
