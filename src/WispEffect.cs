/*
 * Spawns a wisp effect prefab parented to a dynamic object, then resets its own and every wisp
 * root's world rotation to identity each frame so the effect never turns with its parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WispEffect : MonoBehaviour
{
	public static Dictionary<DynamicObject, WispEffect> Instances;

	[SerializeField]
	private Transform[] wispEffectRoots;

	private DynamicObject Owner;

	private void Update()
	{
		base.transform.rotation = Quaternion.identity;
		for (int i = 0; i < wispEffectRoots.Length; i++)
		{
			wispEffectRoots[i].rotation = Quaternion.identity;
		}
	}

	public static WispEffect InstantiateWispEffect(DynamicObject dynamicObject)
	{
		WispEffect wispEffect = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Effects/WispBaseEffect"), dynamicObject.transform.position, Quaternion.identity).GetComponent<WispEffect>();
		wispEffect.transform.SetParent(dynamicObject.transform);
		return wispEffect;
	}

	public void Init(DynamicObject dynamicObject)
	{
		Owner = dynamicObject;
	}

	public Transform GetTransformAtWispIndex(int wispIndex)
	{
		// The wisp index is one-based: index 1 returns wispEffectRoots[0], while 0 or anything
		// above the array length throws.
		return wispEffectRoots[wispIndex - 1];
	}

	private void OnEnable()
	{
	}
}
