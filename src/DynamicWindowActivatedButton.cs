using System;
using UnityEngine;

public class DynamicWindowActivatedButton : DynamicWindowDefaultButton
{
	public override void Initialize(float width, float height, int depth, string header, string description, string action, string[] parameters, DynamicWindow window)
	{
		// Base setup runs first, then the "Activated" child is shown only when action is exactly
		// "activated" and hidden for any other action.
		base.Initialize(width, height, depth, header, description, action, parameters, window);
		Transform transform = base.transform.Find("Activated");
		if (action == "activated")
		{
			base.transform.Find("Background");
			transform.gameObject.SetActive(true);
			// A zero width or height falls back to its default before clamping.
			if (width == 0f)
			{
				width = this.DefaultWidth;
			}
			if (height == 0f)
			{
				height = this.DefaultHeight;
			}
			// Each size is clamped to its min and max, so a width of 500 with MaxWidth 300 becomes
			// 300.
			float num = Math.Max(this.MinWidth, Math.Min(this.MaxWidth, width));
			float num2 = Math.Max(this.MinHeight, Math.Min(this.MaxHeight, height));
			UIWidget component = transform.gameObject.GetComponent<UIWidget>();
			// The int casts drop any fractional part.
			component.height = (int)num2;
			component.width = (int)num;
		}
		else
		{
			transform.gameObject.SetActive(false);
		}
	}
}
