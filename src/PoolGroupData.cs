/*
 * Attaches an unsigned 64-bit pool group identifier to a Unity object.
 */
using UnityEngine;

public class PoolGroupData : MonoBehaviour
{
	public ulong groupID;
}
