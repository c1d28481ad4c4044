/*
 * Publishes the most recently started component through a static field.
 */
using UnityEngine;

public class ReaperForceShieldParent : MonoBehaviour
{
	public static ReaperForceShieldParent Instance;

	private void Start()
	{
		// Instance stays null until Start runs, and each later Start overwrites it.
		Instance = this;
	}
}
