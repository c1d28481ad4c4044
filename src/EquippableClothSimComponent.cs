using UnityEngine;

/// <summary>
/// Cloth on a piece of equipment: the wearer hands it the capsule colliders its cloth collides with.
/// </summary>
public class EquippableClothSimComponent : MonoBehaviour
{
    public CapsuleCollider[] Colliders = new CapsuleCollider[0];

    public void SetColliders(CapsuleCollider[] colliders)
    {
        Colliders = colliders;
    }
}
