/*
 * Reads an optional "Color" entry from the effect arguments and, if present, sets it as the
 * particle system's start color on the target.
 */
using UnityEngine;

public class PotionHealEffectArgs : MonoBehaviour
{
	public Transform targetObj;

	private void InitEffect(string effectArgs)
	{
		string text = PositionConverter.ExtractEffectArg(effectArgs, "Color");
		if (text != null)
		{
			Transform val = targetObj;
			// Unity's Object comparison also treats a destroyed target as null, so this object is
			// used instead.
			if ((Object)val == (Object)null)
			{
				val = base.transform;
			}
			ParticleSystem.MainModule main = ((Component)val).GetComponent<ParticleSystem>().main;
			main.startColor = (ParticleSystem.MinMaxGradient)ColorParser.ParseColor(text, 0);
		}
	}
}
