/*
 * Retints the object and its children to the hue of Color on enable and whenever Color differs
 * from the last applied value.
 */
using UnityEngine;

public class RFX4_EffectSettingColor : MonoBehaviour
{

	public Color Color = Color.red;
	Color cachedColor;

    void Update()
    {
        if (cachedColor != Color)
        {
            UpdateColor();
        }
    }

	void OnEnable()
	{
		UpdateColor();
	}

	void UpdateColor()
	{
		var trail = GetComponentInChildren<RFX4_TransformMotion>(true);
		var ray = GetComponentInChildren<RFX4_RaycastCollision>(true);
		// Only the hue is used; saturation and value of Color are dropped.
		var hue = HsvColorHelper.ColorToHSV (Color).h;
		HsvColorHelper.ChangeObjectColorByHUE(gameObject, hue);
		if (trail != null) trail.HUE = hue;
		if (ray != null) ray.HUE = hue;
		cachedColor = Color;
	}
}
