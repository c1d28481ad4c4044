using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Fades the game camera's color grading to gray and restores the earlier saturation when
/// destroyed.
/// </summary>
public class GrayScreenEffect : MonoBehaviour
{
	public float OldSaturation = 1f;

	private ColorGradingModel colorGrading;

	private float elapsed;

	private void Update()
	{
		// Stays null if Start found no PostProcessingBehaviour on the game camera, so the effect
		// then does nothing.
		if (colorGrading == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		ColorGradingModel.Settings settings = colorGrading.settings;
		// Linear fade over two seconds, e.g. elapsed 0.5 gives saturation 0.75, reaching 0 at 2.
		if (elapsed < 2f)
		{
			settings.basic.saturation = 1f - elapsed / 2f;
		}
		else
		{
			settings.basic.saturation = 0f;
		}
		colorGrading.settings = settings;
	}

	private void OnDestroy()
	{
		if (colorGrading == null)
		{
			return;
		}
		ColorGradingModel.Settings settings = colorGrading.settings;
		settings.basic.saturation = OldSaturation;
		colorGrading.settings = settings;
	}

	private void Start()
	{
		PostProcessingBehaviour component = GameObjectSingleton<ApplicationController>.Instance.GameCamera.GetComponent<PostProcessingBehaviour>();
		if ((bool)component)
		{
			PostProcessingProfile profile = component.profile;
			colorGrading = profile.colorGrading;
			OldSaturation = colorGrading.settings.basic.saturation;
			// Takes the stored value from other such effects under the same parent, so restoring
			// skips their already faded saturation.
			foreach (GrayScreenEffect componentsInChild in base.transform.parent.GetComponentsInChildren<GrayScreenEffect>())
			{
				if (componentsInChild != this)
				{
					OldSaturation = componentsInChild.OldSaturation;
				}
			}
			profile.colorGrading.enabled = true;
		}
	}
}
