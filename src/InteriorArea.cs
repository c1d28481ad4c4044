/*
 * Holds two inspector-assigned GameObject arrays; this class defines no behaviour.
 */
using UnityEngine;

public class InteriorArea : MonoBehaviour
{
	public GameObject[] InsideMeshes;

	public GameObject[] OutsideMeshes;

}
