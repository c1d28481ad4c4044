/*
 * Spawns named props from propsObjectPrefab, hands each to its ManualBoneMap with this transform,
 * and tracks it in spawnedProps; a coroutine deactivates a prop once no same-named object remains
 * under SpawnedEffects.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour
{
	private IEnumerator DisableEffect(GameObject prop)
	{
		yield return null;
		// Checks once per frame; the prop stays active while "SpawnedEffects/" plus its name
		// exists.
		while (GameObject.Find("SpawnedEffects/" + prop.name) != null)
		{
			yield return null;
		}
		prop.SetActive(value: false);
	}

	private void AddProp(string propName)
	{
		// The name is the key, so a prop already spawned under it is not added again.
		if (spawnedProps.Any((GameObject p) => p.name == propName))
		{
			return;
		}
		GameObject gameObject = propsObjectPrefab.FirstOrDefault((GameObject p) => p.name == propName);
		if (gameObject == null)
		{
			UnityEngine.Debug.Log("AnimationPropsController::AddProp can't find prop " + propName);
			return;
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject, Vector3.zero, default(Quaternion));
		// Instantiate appends "(Clone)", so the name is reset for the lookups above and in
		// DisableEffect.
		gameObject2.name = propName;
		gameObject2.transform.parent = base.transform.parent;
		ManualBoneMap component = gameObject2.GetComponent<ManualBoneMap>();
		if (component == null)
		{
			UnityEngine.Debug.Log("AnimationPropsController::AddProp prop missing ManualBoneMap component " + propName);
			// A prop without ManualBoneMap is destroyed, not kept in spawnedProps.
			UnityEngine.Object.Destroy(gameObject2);
			return;
		}
		component.OnEquip(base.transform);
		HideEquipSlot component2 = gameObject2.GetComponent<HideEquipSlot>();
		if (component2 != null)
		{
			component2.OnEquip(mobileInstance);
		}
		spawnedProps.Add(gameObject2);
		animationId = mobileInstance.AnimationHash;
	}
}
