/*
 * Animates a camera's orthographic size by blending between the from and to values, reading and
 * writing the size through a lazily cached Camera on the same object.
 */
using UnityEngine;

/// <summary>
/// Tween the camera's orthographic size.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Orthographic Size")]
public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCam;

	public Camera TargetCamera
	{
		get
		{
			// The Camera lookup runs only on first access and is cached for later calls.
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	public static TweenOrthoSize Begin(GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = UITweener.Begin<TweenOrthoSize>(go, duration, 0f);
		// The tween starts from the camera's current size.
		comp.from = comp.OrthoSize;
		comp.to = to;

		// With zero or negative duration, the end value is sampled at once and the tween is
		// disabled.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public float OrthoSize { get { return TargetCamera.orthographicSize; } set { TargetCamera.orthographicSize = value; } }

	/// <summary>
	/// Linear blend: with from 5, to 10 and factor 0.4, the size is 5×0.6 + 10×0.4 = 7.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { OrthoSize = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Gets or sets the camera's orthographic size.
	/// </summary>

	[System.Obsolete("Use 'value' instead")]
	public float LegacyOrthoSize { get { return OrthoSize; } set { OrthoSize = value; } }

	public override void SetStartToCurrentValue () { from = OrthoSize; }
	public override void SetEndToCurrentValue () { to = OrthoSize; }
}
