/*
 * Builds preview copies of client objects, keyed by string and parented under this component's
 * transform. Create clears any preview under the same key, then CreateInternal loads the object by
 * numeric id and instantiates it. It attaches a DynamicObject, or a MobileInstance for mobiles,
 * and sets color, hue and variation on it. For mobiles it also spawns equipped items recursively.
 * Show, Hide and HideAll only toggle active state and leave entries tracked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPreviewer : MonoBehaviour
{
	public class SpawnRequest
	{
		public uint ObjectId;

		public uint ColorCode;

		public uint Variant;

		public Vector3 Scale;

		public string PropertyValue;

		public List<SpawnRequest> EquippedItems = new List<SpawnRequest>();
	}

	public ClientObjectManager ClientObjectLibraryPrefab;

	private Dictionary<string, ClientObject> previewObjects = new Dictionary<string, ClientObject>();

	public void Create(string key, SpawnRequest request)
	{
		// Clearing the key first keeps the later Add from throwing on a repeated key; if the new
		// load fails, the key stays empty.
		Destroy(key);
		ClientObject created = CreateInternal(request, base.transform);
		if (created != null)
		{
			previewObjects.Add(key, created);
		}
	}

	public ClientObject CreateInternal(SpawnRequest request, Transform parent)
	{
		GameObject gameObject = ClientObjectLibraryPrefab.LoadClientObject((int)request.ObjectId, null);
		if (gameObject == null)
		{
			Debug.LogError((object)("Missing client Object ID: " + request.ObjectId));
			// Callers treat null as a missing object and skip it.
			return null;
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
		gameObject2.layer = base.gameObject.layer;
		gameObject2.transform.parent = parent;
		gameObject2.transform.localScale = request.Scale;
		gameObject2.transform.localPosition = Vector3.zero;
		gameObject2.transform.rotation = default(Quaternion);
		ClientObject component = gameObject2.GetComponent<ClientObject>();
		DynamicObject dynamicObject = null;
		MobileInstance mobileInstance = null;
		// Only mobiles get a MobileInstance, and mobileInstance stays null otherwise, so equipment
		// is spawned only for mobiles.
		if (component is Mobile)
		{
			dynamicObject = (mobileInstance = gameObject2.AddComponent<MobileInstance>());
		}
		else
		{
			dynamicObject = gameObject2.AddComponent<DynamicObject>();
		}
		dynamicObject.ClientObjectProxy = component;
		component.DynamicInst = dynamicObject;
		dynamicObject.BaseColor = PositionConverter.ConvertToColor(request.ColorCode);
		dynamicObject.HueIndex = (int)request.Variant;
		if (!string.IsNullOrEmpty(request.PropertyValue))
		{
			dynamicObject.SetObjectProperty("Variation", request.PropertyValue);
		}
		if (component != null && request.EquippedItems != null && mobileInstance != null)
		{
			mobileInstance.InitializePreview();
			foreach (SpawnRequest item in request.EquippedItems)
			{
				// Equipment is created under the mobile's transform but is not added to
				// previewObjects.
				ClientObject clientObject = CreateInternal(item, gameObject2.transform);
				if (clientObject != null)
				{
					EquipmentObject component2 = clientObject.GetComponent<EquipmentObject>();
					// Items in the "Mount" slot remain as children but are not equipped.
					if (component2 != null && component2.EquipmentSlot != "Mount")
					{
						mobileInstance.EquipObject((EquipmentObject)((Component)clientObject).GetComponent<EquipmentObject>());
					}
				}
			}
		}
		return component;
	}

	public void Destroy(string key)
	{
		if (previewObjects.ContainsKey(key))
		{
			// Only the root is tracked; destroying its GameObject also removes the equipment
			// parented under it.
			UnityEngine.Object.Destroy(previewObjects[key].gameObject);
			previewObjects.Remove(key);
		}
	}

	public void HideAll()
	{
		foreach (ClientObject value in previewObjects.Values)
		{
			value.gameObject.SetActive(value: false);
		}
	}

	public void Show(string key)
	{
		if (previewObjects.ContainsKey(key))
		{
			previewObjects[key].gameObject.SetActive(value: true);
		}
	}

	public void Hide(string key)
	{
		if (previewObjects.ContainsKey(key))
		{
			previewObjects[key].gameObject.SetActive(value: false);
		}
	}
}
