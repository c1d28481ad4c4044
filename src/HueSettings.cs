/*
 * Holds one boolean switch and a boolean array, set in the inspector.
 */
using UnityEngine;

public class HueSettings : MonoBehaviour 
{
	public bool DoNotColor = false;

	public bool[] DoNotColorMaterials;

}
