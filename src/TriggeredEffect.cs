/*
 * Switches a flame effect on or off when an "IsTriggered" property-change message arrives. It
 * enables or disables particle emission under flameObject and activates or deactivates the
 * GameObjects holding its child Lights.
 */
using UnityEngine;

public class TriggeredEffect : MonoBehaviour
{
	public GameObject flameObject;

	private void NotifyObjectPropertyChanged(object[] args)
	{
		bool flag = true;
		// Messages whose second argument is not a bool are ignored; a bool message expects the
		// property name as a string first.
		if (args[1] is bool)
		{
			string text = (string)args[0];
			bool flag2 = (bool)args[1];
			if (text == "IsTriggered")
			{
				if (flag2)
				{
					if (flag2 == flag)
					{
						foreach (ParticleSystem particleSystem in flameObject.GetComponentsInChildren<ParticleSystem>())
						{
							particleSystem.enableEmission = true;
						}
						// The lights were hidden by deactivating them, so inactive children are searched too.
						foreach (Light light in flameObject.GetComponentsInChildren<Light>(true))
						{
							light.gameObject.SetActive(value: true);
						}
					}
				}
				else
				{
					foreach (ParticleSystem particleSystem2 in flameObject.GetComponentsInChildren<ParticleSystem>())
					{
						particleSystem2.enableEmission = false;
					}
					// Only active lights are found here, which is enough, since lights that are
					// already inactive are already hidden.
					foreach (Light light2 in flameObject.GetComponentsInChildren<Light>())
					{
						light2.gameObject.SetActive(value: false);
					}
				}
			}
		}
	}
}
