using UnityEngine;

public partial class FlyCamera : MonoBehaviour
{
	/// <summary>
	/// The boost and slow-down states with their speed factors, and the look-at target, that LateUpdate keeps.
	/// </summary>
	private bool BLCPKOICIKA;

	public float PLIBJLNKFHK = 4f;

	private bool LAGPDPPPHIE;

	public float JLHNHICJOGD = 0.25f;

	private Transform CFKEDNMLAFM;
}
