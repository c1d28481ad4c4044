/*
 * Hides the agreement panel at start if the player has already accepted the current agreement
 * version. Acceptance is stored in PlayerPrefs under a fixed key, and the other click handlers
 * open the related policy pages.
 */
using UnityEngine;

public class EULAPanel : MonoBehaviour
{
	private void Start()
	{
		if (EULAPanel.IsEulaAccepted)
		{
			this.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	private void OnAcceptClicked()
	{
		PlayerPrefs.SetString("EulaAccepted", EULAPanel.EulaVersion);
		this.gameObject.SetActive(false);
	}

	private void OnCommunityClicked()
	{
		Application.OpenURL("https://www.fantasy-mmo.example/rules-of-conduct");
	}

	private void OnEulaClicked()
	{
		Application.OpenURL("https://www.fantasy-mmo.example/terms-and-conditions/");
	}

	private void OnPrivacyClicked()
	{
		Application.OpenURL("https://www.fantasy-mmo.example/privacy-policy/");
	}

	public static bool IsEulaAccepted
	{
		get
		{
			// Acceptance counts only when the stored value equals EulaVersion, so changing that
			// constant brings the panel back for players who accepted an older version.
			return PlayerPrefs.HasKey("EulaAccepted") && PlayerPrefs.GetString("EulaAccepted") == EULAPanel.EulaVersion;
		}
	}

	public EULAPanel()
	{
	}

	private static readonly string EulaVersion = "3.0";
}
