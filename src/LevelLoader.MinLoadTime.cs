// LevelLoader

using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{	
	/// <summary>
	/// Public, so Unity serializes it and an Inspector value replaces 3.
	/// </summary>
	public float MinLoadTime = 3f;
}
