/*
 * Jitters a transform randomly around its rest position for shakeDuration seconds, then restores
 * it and disables itself; setting a duration and enabling the component starts a new shake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration = 0f;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest position is taken on each enable, so it must be set while the camera is at
        // rest.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;

            gameObject.GetComponent<CameraShake>().enabled = false;
        }
    }
}
