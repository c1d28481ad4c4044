/*
 * Keeps graphics options in PlayerPrefs: each getter reads its key, falling back to a default when
 * unset, and each setter writes it. Setting a value only stores it; ApplySettings later pushes
 * four of them into QualitySettings.
 */
using System;
using UnityEngine;

public class GraphicsSettings
{
	public static ShadowResolution ShadowResolutionLevel
	{
		get
		{
			// The stored int is cast to the enum unchecked, so any integer saved under this key
			// returns as that enum value.
			return (ShadowResolution)PlayerPrefs.GetInt("ShadowResolution", 3);
		}
		set
		{
			PlayerPrefs.SetInt("ShadowResolution", (int)value);
		}
	}

	public static ShadowQuality ShadowQualityLevel
	{
		get
		{
			return (ShadowQuality)PlayerPrefs.GetInt("ShadowQuality", 2);
		}
		set
		{
			PlayerPrefs.SetInt("ShadowQuality", (int)value);
		}
	}
	
	public static bool AmbientOcclusion
	{
		get
		{
			// Booleans are stored as 1 or 0; any nonzero int reads as true, and a missing key
			// reads as enabled.
			return Convert.ToBoolean(PlayerPrefs.GetInt("AOEnabled", 1));
		}
		set
		{
			PlayerPrefs.SetInt("AOEnabled", Convert.ToInt32(value));
		}
	}
	
	public static bool DepthOfField
	{
		get
		{
            return Convert.ToBoolean(PlayerPrefs.GetInt("DOFEnabled", 1));
		}
		set
		{
			PlayerPrefs.SetInt("DOFEnabled", Convert.ToInt32(value));
		}
	}

	public static bool SoftParticles
	{
		get
		{
			return Convert.ToBoolean(PlayerPrefs.GetInt("SoftParticles", 1));
		}
		set
		{
			PlayerPrefs.SetInt("SoftParticles", Convert.ToInt32(value));
		}
	}

	public static int AntiAliasing
	{
		get
		{
			return PlayerPrefs.GetInt("AntiAliasing", 3);
		}
		set
		{
			PlayerPrefs.SetInt("AntiAliasing", value);
		}
	}

	public static int TextureQuality
	{
		get
		{
			return PlayerPrefs.GetInt("TextureQuality", 3);
		}
		set
		{
			PlayerPrefs.SetInt("TextureQuality", value);
		}
	}
	
	public static void ApplySettings()
	{
        // Values are read fresh from PlayerPrefs here, so this reflects whatever the setters last
        // stored.
        QualitySettings.softParticles = SoftParticles;
		QualitySettings.shadows = ShadowQualityLevel;
		QualitySettings.antiAliasing = AntiAliasing;
		QualitySettings.shadowResolution = ShadowResolutionLevel;
	}
}
