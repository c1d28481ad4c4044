/*
 * Shakes a camera by easing its local position toward random offsets around the position it had
 * when enabled. The shake strength comes from a Magnitude effect argument, and the duration comes
 * from the sibling AutoDestroyParticle lifetime. If no camera is assigned, Awake falls back to the
 * application's game camera. Once the duration runs out, Update snaps the camera back to its
 * recorded position.
 */
using UnityEngine;

public class CameraShakeEffect : MonoBehaviour
{
    public Transform camTransform;
    public float shakeDuration;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1f;

    private Vector3 _originalPosition;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GameObjectSingleton<ApplicationController>.Instance.GameCamera.transform;
        }
    }

    void OnEnable()
    {
        _originalPosition = camTransform.localPosition;
    }

    private void InitEffect(string effectNetworkID)
    {
        string magnitude = PositionConverter.ExtractEffectArg(effectNetworkID, "Magnitude");
        if (magnitude != null)
        {
            // If parsing fails, TryParse sets shakeAmount to 0, so no offset is applied.
            float.TryParse(magnitude, out shakeAmount);
        }

        AutoDestroyParticle autoDestroy = GetComponent<AutoDestroyParticle>();
        shakeDuration = autoDestroy.Lifetime;
    }

    void Update()
    {
        if (shakeDuration > 0f)
        {
            camTransform.localPosition = Vector3.Lerp(camTransform.localPosition, _originalPosition + Random.insideUnitSphere * shakeAmount, Time.deltaTime);
            shakeDuration -= Time.deltaTime * decreaseFactor;
            // Amount and duration shrink at the same rate. For example, an amount of 0.7 with a
            // factor of 1 hits zero after 0.7 s, and the camera then eases back toward its rest
            // position.
            shakeAmount -= Time.deltaTime * decreaseFactor;
            if (shakeAmount <= 0f)
            {
                shakeAmount = 0f;
                return;
            }
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = _originalPosition;
        }
    }
}
