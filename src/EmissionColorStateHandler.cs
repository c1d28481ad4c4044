/*
 * Takes a name/value argument pair and, for "EmissionColor", parses the value as an HTML color and
 * writes it into every listed renderer's materials.
 */
using UnityEngine;

public class EmissionColorStateHandler : MonoBehaviour
{
	public Renderer[] renderers;

	private void NotifyObjectPropertyChanged(object[] args)
	{
		if ((string)args[0] == "EmissionColor")
		{
			Color value;
			// An unparseable string leaves all materials unchanged.
			bool flag = ColorUtility.TryParseHtmlString((string)args[1], out value);
			if (flag)
			{
				Renderer[] array = this.renderers;
				for (int i = 0; i < array.Length; i++)
				{
					Material[] materials = array[i].materials;
					foreach (Material material in materials)
					{
						// Only materials with a positive rimlight strength also get their rim
						// color replaced.
						bool flag2 = material.GetFloat("_RimlightStrength") > 0f;
						if (flag2)
						{
							material.SetColor("_RimlightColor", value);
						}
						material.SetColor("_EmissionColor", value);
					}
				}
			}
		}
	}
}
