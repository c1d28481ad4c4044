/*
 * Adds public animation and cloth-collider settings to a client object.
 */
using UnityEngine;

public class Mobile : ClientObject
{
	public bool HasCustomAnimations;
	public CapsuleCollider[] clothSimColliders;
	public float RunAnimSpeed = 0.2f;
	public float WalkAnimSpeed = 0.66f;
}
