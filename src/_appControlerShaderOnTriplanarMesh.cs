/*
 * Draws an on-screen box with the frame rate and, while the panel is shown, toggles that set the
 * directional light's shadows and the main camera's rendering path on every GUI pass. Update flips
 * the panel with P, and Awake makes it start shown.
 */
using UnityEngine;

public class _appControlerShaderOnTriplanarMesh : MonoBehaviour
{
	private void OnGUI()
	{
		GUILayout.Space(10f);
		GUILayout.BeginVertical("box", new GUILayoutOption[0]);
		GUILayout.Label(string.Concat(FPSmeter.fps), new GUILayoutOption[0]);
		if (this.showPanel)
		{
			this.shadows = GUILayout.Toggle(this.shadows, "disable Unity's shadows", new GUILayoutOption[0]);
			// A true value means shadows are turned off, so true gives None and false gives Soft;
			// the light is looked up by name on each OnGUI call.
			if (this.shadows)
			{
				GameObject.Find("Directional light").GetComponent<Light>().shadows = LightShadows.None;
			}
			else
			{
				GameObject.Find("Directional light").GetComponent<Light>().shadows = LightShadows.Soft;
			}
			this.forward_path = GUILayout.Toggle(this.forward_path, "forward rendering", new GUILayoutOption[0]);
			if (this.forward_path)
			{
				GameObject.Find("Main Camera").GetComponent<Camera>().renderingPath = RenderingPath.Forward;
			}
			else
			{
				GameObject.Find("Main Camera").GetComponent<Camera>().renderingPath = RenderingPath.DeferredShading;
			}
			GUILayout.Label("  Drag model/env to rotate", new GUILayoutOption[0]);
			GUILayout.Label("  Wheel - zoom camera", new GUILayoutOption[0]);
		}
		GUILayout.Label("  P - toggle panel", new GUILayoutOption[0]);
		GUILayout.EndVertical();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			this.showPanel = !this.showPanel;
		}
	}

	private void Awake()
	{
		this.showPanel = true;
	}

	public bool shadows;

	/// <summary>
	/// Starts true, so the camera is set to Forward on the first panel draw.
	/// </summary>
	public bool forward_path = true;

	private bool showPanel;

	public float model_dir;
}
