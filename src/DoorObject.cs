using UnityEngine;

public class DoorObject : ClientObject
{
}
