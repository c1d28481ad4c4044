/*
  Script for setting a dynamic object glow
*/
using UnityEngine;

public class ObjectGlowEffect : MonoBehaviour
{
	/// <summary>
	/// Set by a newer effect just before it destroys this one, so this one's OnDestroy leaves the
	/// newer glow in place.
	/// </summary>
	[HideInInspector]
	public bool Inactive;

	void OnDestroy()
	{
        if (!Inactive)
        {
            DynamicObject c = transform.GetComponentInParent<DynamicObject>();
            if (c != null)
            {
                c.ClearOverrideGlow();
            }
        }
    }
	
	void InitEffect(string effectArgs)
	{
		if (transform.parent != null)
		{
			// Keeps one glow effect per parent: each other effect under the same parent is
			// destroyed.
			foreach (ObjectGlowEffect script in transform.parent.GetComponentsInChildren<ObjectGlowEffect>())
			{
				if (script != this)
				{
					script.Inactive = true;
					Destroy(script.gameObject);
				}
			}
		}
		DynamicObject dynamicObject = transform.GetComponentInParent<DynamicObject>();
		if (dynamicObject != null)
		{
			// These defaults apply when an argument is absent: white and not pulsing.
			Color color = Color.white;
			bool use_temporary = false;
			string colorArg = PositionConverter.ExtractEffectArg(effectArgs, "Color");
			if (colorArg != null)
			{
                color = CameraLookup.ParseColor(colorArg, 0);
			}
			
			string pulsingArg = PositionConverter.ExtractEffectArg(effectArgs, "Pulsing");
			if (pulsingArg != null)
			{
				// bool.Parse accepts only "true" or "false" (any case) and throws otherwise.
				use_temporary = bool.Parse(pulsingArg);
			}
			
			dynamicObject.SetOverrideGlow(color, use_temporary);
		}
	}
}
