/*
 * Collects this object's and its children's capsule colliders once, on first access.
 */
using UnityEngine;

public class PlayerClothCollider : MonoBehaviour
{
	private CapsuleCollider[] capsuleColliders;

	public CapsuleCollider[] CapsuleColliders => capsuleColliders ?? (capsuleColliders = GetComponentsInChildren<CapsuleCollider>());
}
