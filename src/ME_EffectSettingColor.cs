/*
 * Recolors the game object by the hue of Color whenever Color differs from the last applied value.
 */
using UnityEngine;

public class ME_EffectSettingColor : MonoBehaviour {

	public Color Color = Color.red;
	
	private Color nowColor;
	
	void OnEnable () 
	{
		Update();
	}

	void Update () 
	{
		if (nowColor != Color)
		{
			UpdateColor();
		}
	}

	void UpdateColor ()
	{
		float hue = HueColorUtility.ColorToHSV(Color).H;
		HueColorUtility.ChangeObjectColorByHUE(gameObject, hue);
		// Remembering the applied color keeps Update from recoloring on every frame.
		nowColor = Color;
	}
}
