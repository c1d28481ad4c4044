/*
 * Moves a set of objects onto a bone found in another hierarchy on equip, and back under this
 * object on unequip. OnEquip finds the bone via GetRootBoneTrans and reparents each non-null
 * object, keeping its local offsets. If no bone is found, it deactivates this object instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ManualBoneMap:MonoBehaviour{
	public enum BoneAnchor{
		ManualEntry,
		Bip001,
		Bone_Attach_Bow,
		Bone_Attach_HeavyWeapon,
		Bone_Attach_Shield,
		Bone_Attach_Staff,
		Bone_L_Attach_Weapon,
		Bone_L_Attach_Generic,
		Bone_L_Hand_VFX,
		Bone_R_Attach_Weapon,
		Bone_R_Attach_Generic,
		Bone_R_Hand_VFX,
		Bone_Attach_Orb,
	}

	public BoneAnchor RootBoneType;
	public string RootBone;
	public GameObject[] ObjectsToReassign;
	public Transform GetRootBoneTrans(Transform root){
		string text=RootBone;
		// Any anchor other than ManualEntry uses the enum member's name as the bone name, so
		// RootBone only matters for ManualEntry.
		if(RootBoneType!=BoneAnchor.ManualEntry){
			text=RootBoneType.ToString();
		}
		// A null or empty name returns null, which makes OnEquip deactivate this object.
		if(text==null||text==""){
			return null;
		}
		return PositionConverter.SearchHierarchyForTransform(root,text);
	}
	public void OnUnequip(Transform root){
		IEnumerable<GameObject> enumerable=Enumerable.Where(ObjectsToReassign,(GameObject go) => go!=null);
		foreach (GameObject item in enumerable){
			item.transform.parent=base.transform;
		}
	}
	public void OnEquip(Transform root){
		Transform rootBoneTrans=GetRootBoneTrans(root);
		if(rootBoneTrans!=null){
			GameObject[] objectsToReassign=ObjectsToReassign;
			foreach(GameObject gameObject in objectsToReassign){
				if(!(gameObject==null)){
					// The parent setter keeps the world pose, so the local values are saved and
					// reapplied to keep the same offset relative to the new bone.
					Vector3 localPosition=gameObject.transform.localPosition;
					Quaternion localRotation=gameObject.transform.localRotation;
					Vector3 localScale=gameObject.transform.localScale;
					gameObject.transform.parent=rootBoneTrans;
					gameObject.transform.localPosition=localPosition;
					gameObject.transform.localRotation=localRotation;
					gameObject.transform.localScale=localScale;
				}
			}
			return;
		}
		base.gameObject.SetActive(value:false);
	}
}
