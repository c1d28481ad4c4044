using UnityEngine;

/// <summary>
/// Prefab side of a door: what DoorInstance animates when it opens or closes, and the mesh shown while locked.
/// </summary>
public class DoorObject : ClientObject
{
    public Animation AnimationObj;
    public Animator AnimatorObj;
    public string DoorType = "";
    public GameObject LockMesh;
}
