/*
 * Holds preview settings as public fields, which Unity serializes and shows in the Inspector.
 */
using UnityEngine;

public partial class PlacementPreview : MonoBehaviour
{
	public int ClientId;

	public string CustomAssetBundle;

	public Vector3 rotation;

	public Vector3 scale;

	/// <summary>
	/// Being private and unmarked, Unity does not serialize this reference.
	/// </summary>
	private GameObject previewInstance;
}
