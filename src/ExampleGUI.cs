/*
 * Draws a small on-screen panel that switches the terrain's material template between the first
 * two entries of materials, and shows a slider for the second material's "_Depth" value while that
 * one is selected.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ExampleGUI : MonoBehaviour
{
	public Material[] materials;

	public Terrain terrain;

	private int selGridInt = 1;

	private static readonly string[] selStrings = new string[2] { "Default Terrain Shader", "Advanced Terrain Shader" };

	public void OnGUI()
	{
		GUILayout.BeginArea(new Rect(5f, 5f, 200f, 200f));
		GUILayout.BeginVertical((GUIStyle)"box");
		int num = GUILayout.SelectionGrid(selGridInt, selStrings, 1);
		// The grid index is used directly as an index into materials, and the terrain is only
		// reassigned when the choice changes.
		if (num != selGridInt)
		{
            this.terrain.materialTemplate = this.materials[num];
			selGridInt = num;
		}
		GUILayout.EndVertical();
		if (selGridInt == 1)
		{
			GUILayout.BeginVertical((GUIStyle)"box");
			GUILayout.Label("Blend Depth");
			// The slider reads the current "_Depth" on every GUI pass and writes it back, limited
			// to the 0.001 to 1 range.
			materials[1].SetFloat("_Depth", GUILayout.HorizontalSlider(materials[1].GetFloat("_Depth"), 0.001f, 1f));
			GUILayout.EndVertical();
		}
		GUILayout.EndArea();
	}
}
