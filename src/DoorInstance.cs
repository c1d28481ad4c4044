/*
 * Places a networked door on the client and mirrors its open, locked and idle properties onto
 * visuals. SetPosition drops the door onto the surface found by a raycast and keeps retrying while
 * no surface is hit, up to a capped number of tries. Start applies the stored IsOpen, IsLocked and
 * PlayClosedIdle values, and OnObjectPropertyChanged applies later changes through the same
 * methods.
 */
using System;
using System.Linq;
using UnityEngine;
using CoreUtil.ShardEngineMath;

public class DoorInstance : DynamicObject {
	private Transform surfaceTransform;
	private float positionUpdateCount;
	private bool isOpen;

	private DoorObject Door {
		get {
			return (DoorObject)ClientObjectRef;
		}
	}

	internal override void Initialize(ulong objectId, NetMessage[] messages = null) {
		positionUpdateCount = 0f;
		base.Initialize(objectId, messages);
	}

	public override void SetPosition(Vec3 position, bool force = false) {
		// A new position, an unloaded streamer or force clears the located flag and the try
		// counter, so the door is placed again.
		if ((ClientPosition != position || !Streamer.IsLoaded) || force) {
			IsLocated = false;
			positionUpdateCount = 0f;
		}
		// The counter passes at 0 through 60, so there are at most 61 placement tries before the
		// next reset.
		if (positionUpdateCount <= 60f) {
			RaycastHit rayCastHitFromPos = PositionConverter.GetRayCastHitFromPos(PositionConverter.ConvertToClientPos(position, false));
			// If the raycast now hits a different surface, the door is placed again even if it was
			// already located.
			if (surfaceTransform != rayCastHitFromPos.transform) {
				surfaceTransform = rayCastHitFromPos.transform;
				IsLocated = false;
			}
			if (!IsLocated) {
				ClientPosition = position;
				// Height is the hit point's y plus the position's Y, so Y acts as an offset above
				// the surface.
				WorldPosition = new Vector3(ClientPosition.X + PositionConverter.OANOLFNJFGF.x, rayCastHitFromPos.point.y + ClientPosition.Y, ClientPosition.Z + PositionConverter.OANOLFNJFGF.z);
				// A raycast miss leaves the door unlocated, so later calls retry while the counter
				// allows.
				if (surfaceTransform != null) {
					IsLocated = true;
				}
				else {
					IsLocated = false;
				}
				SetClientPosition(WorldPosition);
				positionUpdateCount = positionUpdateCount + 1f;
			}
		}
		if (HasWalkableSurface()) {
			ClientObjectManager.Instance.UpdateSurfacePositions();
		}
		if (ClientObjectTransformEditor.Instance != null && ClientObjectTransformEditor.Instance.SelectedObjects.Contains(base.gameObject)) {
			ClientObjectTransformEditor.Instance.RefreshTransform();
		}
	}

	protected override void Start() {
		base.Start();
		if (ObjectId != 0L) {
			bool open = GetObjectProperty<bool>("IsOpen");
			if (open) {
				UpdateDoorState(open, false);
			}
			if (ObjectProperties.ContainsKey("IsLocked")) {
				UpdateLockState(GetObjectProperty<bool>("IsLocked"));
			}
			if (ObjectProperties.ContainsKey("PlayClosedIdle") && Door.AnimatorObj != null) {
				Door.AnimatorObj.SetBool("PlayClosedIdle", GetObjectProperty<bool>("PlayClosedIdle"));
			}
		}
	}

	public void UpdateDoorState(bool open, bool animate = false) {
		// Clips and sounds run only when the state changes, so a repeated value replays neither.
		if (open && (!isOpen)) {
			if (Door.AnimationObj != null) {
				Door.AnimationObj.Play(Door.DoorType + "DoorOpen");
			}
			else if (GetComponent<Animation>() != null) {
				GetComponent<Animation>().Play(Door.DoorType + "DoorOpen");
			}
			else if (Door.AnimatorObj == null) {
				transform.Find("door_closed").gameObject.SetActive(false);
				transform.Find("door_open").gameObject.SetActive(true);
			}
			PlaySoundWithIdentifierAtLoc("Open");
		}
		else if (!open && isOpen) {
			if (Door.AnimationObj != null) {
				// With animate false, closing plays no clip but still plays the sound, while
				// opening ignores animate.
				if (animate) {
					Door.AnimationObj.Play(Door.DoorType + "DoorClose");
				}
			}
			else if (GetComponent<Animation>() != null) {
				if (animate) {
					GetComponent<Animation>().Play(Door.DoorType + "DoorClose");
				}
			}
			else if (Door.AnimatorObj == null) {
				transform.Find("door_closed").gameObject.SetActive(true);
				transform.Find("door_open").gameObject.SetActive(false);
			}
			PlaySoundWithIdentifierAtLoc("Close");
		}
		isOpen = open;
		// Animator parameters are set on every call, even when the state did not change.
		if (Door.AnimatorObj != null) {
			Door.AnimatorObj.SetTrigger("Changed");
			Door.AnimatorObj.SetBool("IsOpen", open);
		}
	}

	public void UpdateLockState(bool locked) {
		if (Door.LockMesh != null) {
			if (locked) {
				Door.LockMesh.SetActive(true);
			}
			else {
				Door.LockMesh.SetActive(false);
			}
		}
	}

	public override void OnObjectPropertyChanged(string propertyName, object value) {
		if (propertyName == "IsOpen") {
			UpdateDoorState((bool)value, true);
		}
		if (propertyName == "IsLocked") {
			UpdateLockState((bool)value);
		}
		if (propertyName == "PlayClosedIdle" && Door.AnimatorObj != null) {
			Door.AnimatorObj.SetBool("PlayClosedIdle", (bool)value);
		}
		base.OnObjectPropertyChanged(propertyName, value);
	}
}
