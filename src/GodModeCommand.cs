/*
 * Toggles a free RTS-style camera for players whose character class is God, Demigod or Immortal
 * and who are not flying. Turning it on mutes the FMOD listener, moves RtsCamera to the player,
 * gives it a terrain-height callback, hides the CameraPosition object and retargets DayNightCycle.
 * Turning it off reverses these steps. Update sends the game client a range override around the
 * camera's look-at point while the mode is active.
 */
using System;
using UnityEngine;

public class GodModeCommand : ToggleAction
{
	public static bool IsFreeCameraActive;

	private static Vector3 lastRangeCenter;

	private static RtsCameraMouse cameraMouse;

	public override void Execute()
	{
		// Toggling in either direction requires IsHoldable; otherwise Execute changes nothing.
		bool flag = !this.IsHoldable;
		if (!flag)
		{
			GodModeCommand.IsFreeCameraActive = !GodModeCommand.IsFreeCameraActive;
			bool isActive = GodModeCommand.IsFreeCameraActive;
			if (isActive)
			{
				// The mouse component is cached on first activation, so ScreenEdgeMoveEnabled,
				// which uses it only while the mode is active, finds it already set.
				bool flag2 = GodModeCommand.cameraMouse == null;
				if (flag2)
				{
					GodModeCommand.cameraMouse = RtsCamera.Instance.GetComponent<RtsCameraMouse>();
				}
				UnityEngine.Object.FindObjectOfType<FMODUnity.StudioListener>().enabled = false;
				RtsCamera.Instance.SetEnabled(true);
				RtsCamera.Instance.GetTerrainHeight = new Func<float, float, float>(this.GetTerrainHeightFunction);
				RtsCamera.Instance.transform.parent.Find("CameraPosition").gameObject.SetActive(false);
				RtsCamera.Instance.transform.position = GameObjectSingleton<ApplicationController>.Instance.Player.transform.position;
				bool flag3 = DayNightCycle.Instance != null;
				if (flag3)
				{
					DayNightCycle.Instance.GameCenter = RtsCamera.Instance.NGAJEHKNGEP;
				}
			}
			else
			{
				UnityEngine.Object.FindObjectOfType<FMODUnity.StudioListener>().enabled = true;
				RtsCamera.Instance.SetEnabled(false);
				RtsCamera.Instance.transform.parent.Find("CameraPosition").gameObject.SetActive(true);
				bool flag4 = DayNightCycle.Instance != null;
				if (flag4)
				{
					DayNightCycle.Instance.GameCenter = GameObjectSingleton<ApplicationController>.Instance.Player.transform;
				}
			}
			// Calling Update right away sends the new override, or clears it, without waiting for
			// the next Update call.
			GodModeCommand.Update();
		}
	}

	public override string Caption
	{
		get
		{
			return "Toggle God Mode";
		}
		set
		{
		}
	}

	public override string Label
	{
		get
		{
			return "";
		}
	}

	public override string Category
	{
		get
		{
			return "";
		}
		set
		{
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return (GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "God" || GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "Demigod" || GameObjectSingleton<ApplicationController>.Instance.CharacterClass == "Immortal") && !FlyCameraToggle.IsFlying;
		}
	}

	public static bool ScreenEdgeMoveEnabled
	{
		set
		{
			if (GodModeCommand.IsFreeCameraActive)
			{
				GodModeCommand.cameraMouse.AllowScreenEdgeMove = value;
			}
		}
	}

	public override bool Equals(object obj)
	{
		return obj is GodModeCommand;
	}

	private float GetTerrainHeightFunction(float nx, float ny)
	{
		// The camera's two coordinates become world X and Z, with Y set to 0 before the surface
		// lookup.
		return PositionConverter.GetDynamicSurfaceY(new Vector3(nx, 0f, ny));
	}

	public static void Update()
	{
		bool isActive = GodModeCommand.IsFreeCameraActive;
		if (isActive)
		{
			Vector3 lookAt = RtsCamera.Instance.LookAt;
			// The 5-unit threshold throttles messages: a look-at moving 3 units sends nothing,
			// while one moving 6 units sends and becomes the new center.
			bool flag = Vector3.Distance(GodModeCommand.lastRangeCenter, lookAt) > 5f;
			if (flag)
			{
				GodModeCommand.lastRangeCenter = lookAt;
				GameObjectSingleton<ApplicationController>.Instance.GameClient.SendUpdateRangeOverrideMessage(true, lookAt);
			}
		}
		else
		{
			// The MaxValue sentinel puts the next look-at far beyond 5 units away, so the first
			// Update after reactivation sends a message.
			GodModeCommand.lastRangeCenter = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendUpdateRangeOverrideMessage(false, Vector3.zero);
		}
	}
}
