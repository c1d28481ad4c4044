using UnityEngine;

public partial class LevelLoader : MonoBehaviour
{	
	/// <summary>
	/// Unity serializes this public field, so a value set in the Inspector replaces the default of
	/// 3.
	/// </summary>
	public float MinimumLoadTime = 3f;
}
