/*
 * Manages props on an animated character: it removes spawned prop objects by name, hides named
 * child transforms and plays visual effects with optional FMOD sounds. Spawned props are tracked
 * in one list, and removal runs their unequip hooks before destroying them. Effects take per-name
 * offsets from an inspector array and use a zero offset when no entry matches.
 */
using FMOD.Studio;
using FMODUnity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour
{
	private void RemoveProp(string propName)
	{
		// Only the first prop whose GameObject name matches is removed; any others with the same
		// name stay tracked.
		GameObject gameObject = this.spawnedProps.FirstOrDefault((GameObject r) => r.name == propName);
		if (gameObject != null)
		{
			// Unequip hooks run while the object still exists, before it is untracked and
			// destroyed.
			gameObject.GetComponent<ManualBoneMap>().OnUnequip(base.transform);
			HideEquipSlot component = gameObject.GetComponent<HideEquipSlot>();
			if (component != null)
			{
				component.OnUnequip(this.mobileInstance);
			}
			this.spawnedProps.Remove(gameObject);
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		Debug.Log("AnimationPropsController::RemoveProp can't find prop " + propName);
	}

	public void HideTransform(string transformName)
	{
		Debug.Log("HideTransform: " + transformName);
		Transform transform = PositionConverter.SearchHierarchyForTransform(base.transform, transformName);
		// A null (not found) transform or one already inactive in the hierarchy is left untouched.
		if (transform && transform.gameObject.activeInHierarchy)
		{
			transform.gameObject.SetActive(false);
		}
	}

	public void PlayEffect(string effectName)
	{
		PropsEffectOffsets propsEffectOffsets = this.propsEffectOffsets.FirstOrDefault((PropsEffectOffsets p) => p.EffectName == effectName);
		// The offset is local to this object, so an offset of (0,1,0) places the effect one unit
		// along its up axis.
		Vector3 one = propsEffectOffsets != null ? propsEffectOffsets.Offset : Vector3.zero;
		ClientObjectManager.Instance.PlayEffectAtLocation(effectName, base.transform.TransformPoint(one), 0f, null);
		EventDescription eventDescription;
		if (propsEffectOffsets != null && propsEffectOffsets.EffectSound != null && propsEffectOffsets.EffectSound != "")
		{
			// The event is looked up first, so a missing sound path is only logged instead of
			// played.
			if (RuntimeManager.StudioSystem.getEvent(propsEffectOffsets.EffectSound, out eventDescription) == FMOD.RESULT.OK)
			{
				RuntimeManager.PlayOneShot(propsEffectOffsets.EffectSound, this.mobileInstance.transform.localPosition);
				return;
			}
			Debug.Log("AnimationPropsController: FMOD event " + propsEffectOffsets.EffectSound + " not found");
		}
	}

	public GameObject[] propsObjectPrefab;

	public PropsEffectOffsets[] propsEffectOffsets;

	private List<GameObject> spawnedProps = new List<GameObject>();

	private MobileInstance mobileInstance;

	private Animator animator;

	private int animationId;
}
