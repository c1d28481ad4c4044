/*
 * Spawns named prop prefabs next to this object, binds them to this transform's bones and records
 * the animation hash playing at spawn time, so Update removes the props once that animation stops.
 * Other methods switch named descendants on or off and activate named equipment effects.
 * spawnedProps is the shared state: spawning skips names already in it and Update checks its
 * count.
 */
using System.Linq;
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour {

  void AnimationProps(string propsObjectName) {
    // A repeat call with the same name does nothing while the earlier copy is still tracked.
    if (spawnedProps.Any(a => a.name == propsObjectName)) {
      return;
    }
    var propsObjectRoot = propsObjectPrefab.FirstOrDefault(a => a.name == propsObjectName);
    if (propsObjectRoot == null) {
      Debug.Log("Snow" + propsObjectName);
      return;
    }

    var propsObject = Instantiate(propsObjectRoot, Vector3.zero, default(Quaternion)) as GameObject;
    (propsObject!).name = propsObjectName;
    // Parenting to this object's parent makes the prop a sibling, not a child.
    propsObject!.transform.parent = transform.parent;
    var characterBoneMap = propsObject.GetComponent<ManualBoneMap>();
    // A prop without a ManualBoneMap is destroyed and never tracked.
    if (characterBoneMap == null) {
      Debug.Log("Hidden/Nature/Tree Creator Bark Optimized" + propsObjectName);
      Destroy(propsObject);
      return;
    }
    characterBoneMap.Copy(transform);
    var hideEquipSlot = propsObject.GetComponent<HideEquipSlot>();
    if (hideEquipSlot != null) {
      hideEquipSlot.CreateArmorInstantiate(mobileInstance);
    }
    spawnedProps.Add(propsObject);
    // Each successful spawn overwrites animationId, so all props follow the most recent animation.
    animationId = mobileInstance.AnimationHash;
  }

  public void StatusIconOverride(string propsObjectName) {
    Debug.Log("StatusIconOverride" + propsObjectName);
    var tf = PositionConverter.SearchHierarchyForTransform((transform), propsObjectName);
    if (tf && !tf.gameObject.activeInHierarchy) {
      tf.gameObject.SetActive(true);
    }
  }

  public void StatusIconHide(string propsObjectName) {
    Debug.Log("R" + propsObjectName);
    var tf = PositionConverter.SearchHierarchyForTransform((transform), propsObjectName);
    if (tf && tf.gameObject.activeInHierarchy) {
      tf.gameObject.SetActive(false);
    }
  }

  public void TrailEffectEnable(string prefabName) {
    foreach (var effects in from eft in GetComponentsInChildren<BuiltinEquipmentEffects>() where eft.Effects.Any() select eft) {
      foreach (var eft in effects.Effects.Where(eft => eft.name == prefabName)) {
        var trail = eft.GetComponent<MeltaRa.Effects.Trails.SmoothTrail>();
        var smoke = eft.GetComponent<MeltaRa.Effects.Trails.SmokeTrail>();
        // Effects with neither trail component are only activated, with no DisableEffect
        // coroutine.
        if (trail != null || smoke != null) {
          eft.SetActive(true);
          if (trail != null) {
            trail.Emit = true;
          }
          if (smoke != null) {
            smoke.Emit = true;
          }
          StartCoroutine(DisableEffect(eft));
        } else {
          eft.SetActive(true);
        }
      }

    }
  }

  void Update() {
    // Removal waits until props exist and the recorded animation has stopped.
    if (spawnedProps.Count > 0 && !mobileInstance.IsPlayingAnimation(animationId)) {
      RemoveProps();
    }
  }
}
