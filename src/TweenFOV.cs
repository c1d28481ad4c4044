using UnityEngine;

/// <summary>
/// Tween the camera's field of view.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Field of View")]
public class TweenFOV : UITweener
{
    /// <summary>
    /// This is filled lazily by CameraComponent. The Camera itself is guaranteed by
    /// RequireComponent.
    /// </summary>
    Camera This;
    public float from = 45f;
    public float to = 45f;

    /// <summary>
    /// Tweened object's camera.
    /// </summary>

    public Camera CameraComponent { get { if (This == null) This = GetComponent<Camera>(); return This; } }

    /// <summary>
    /// Field of view affected by the tween.
    /// </summary>

    [System.Obsolete("Use 'value' instead")]
    public float LegacyValue { get { return CurrentFieldOfView; } set { CurrentFieldOfView = value; } }

    /// <summary>
    /// Field of view affected by the tween.
    /// </summary>

    public float CurrentFieldOfView { get { return CameraComponent.fieldOfView; } set { CameraComponent.fieldOfView = value; } }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { CurrentFieldOfView = from * (1f - factor) + to * factor; }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenFOV Begin(GameObject go, float duration, float fov)
    {
        // The tween is created with a zero duration placeholder here. The real duration is only
        // checked below, after the start value has been captured.
        TweenFOV comp = UITweener.Begin<TweenFOV>(go, duration, 0f);
        // The start value is read from the camera's field of view at call time, so the tween
        // continues from wherever the camera is now.
        comp.from = comp.CurrentFieldOfView;
        comp.to = fov;

        // A zero or negative duration cannot be animated. The end value is applied at once and the
        // component is disabled so it does no further updates.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// Set the 'from' value to the current one.
    /// </summary>

    [ContextMenu("Set 'From' to current value")]
    public override void SetStartToCurrentValue() { from = this.CurrentFieldOfView; }

    /// <summary>
    /// Set the 'to' value to the current one.
    /// </summary>

    [ContextMenu("Set 'To' to current value")]
    public override void SetEndToCurrentValue() { to = this.CurrentFieldOfView; }

    /// <summary>
    /// Assume the 'from' value based on the current value.
    /// </summary>

    [ContextMenu("Assume value of 'From'")]
    void SetCurrentValueToStart() { this.CurrentFieldOfView = from; }

    /// <summary>
    /// Assume the 'to' value based on the current value.
    /// </summary>

    [ContextMenu("Assume value of 'To'")]
    void SetCurrentValueToEnd() { this.CurrentFieldOfView = to; }
}
