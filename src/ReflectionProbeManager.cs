/*
 * Keeps this object's reflection probe mirrored below the local player each frame, and exposes a
 * static instance for switching the probe on or off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReflectionProbeManager : MonoBehaviour
{
	internal class ProbeTextureSet
	{
		public Texture PrimaryTexture;

		public Texture SecondaryTexture;

		public Texture TertiaryTexture;

		public Texture QuaternaryTexture;
	}

	internal class ProbeRenderSettings
	{
		public Transform TargetTransform;

		public bool IsActive;

		public bool IsOverridden;

		public Shader[] Shaders;

		public Material[] Materials;

		public ProbeTextureSet[] TextureSets;

		public Color[] Colors;

		public int SelectedIndex;
	}

	/// <summary>
	/// Assigned in Start, so the last manager to start replaces any earlier one.
	/// </summary>
	public static ReflectionProbeManager instance;

	public float yOffset;

	private ReflectionProbe cachedReflectionProbe;

	public void Start()
	{
		instance = this;
		cachedReflectionProbe = GetComponent<ReflectionProbe>();
	}

	private void Update()
	{
		LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
		if (player != null)
		{
			Vector3 position = player.transform.position;
			// X and Z follow the player while Y is negated and shifted, e.g. player y 2 with
			// yOffset 0.5 gives y -1.5.
			base.transform.position = new Vector3(position.x, position.y * -1f + yOffset, position.z);
		}
	}

	/// <summary>
	/// Depends on Start having cached the ReflectionProbe.
	/// </summary>
	public void setReflectionProbeEnabledState(bool state)
	{
		cachedReflectionProbe.enabled = state;
	}
}
