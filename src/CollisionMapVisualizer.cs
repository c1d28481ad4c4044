/*
 * Declares inspector-assigned prefabs, a path-node toggle and two cube references for this partial
 * component.
 */
using UnityEngine;

public partial class CollisionMapVisualizer : MonoBehaviour
{
	public GameObject BlockedPrefab;
	public GameObject NodePrefab;
	public bool showPathNodes;

	private VisualizerCube nodeCube;

	private VisualizerCube blockedCube;
}
