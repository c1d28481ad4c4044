/*
 * Hides this object's Renderer when play starts, leaving the object itself active.
 */
using UnityEngine;
namespace pelvonia.multistorydungeons
{
	public class DisableMeshAtRuntime : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			GetComponent<Renderer>().enabled = false;

		}


	}
}
