/*
 * Builds a placement preview for a client object and moves it to where the mouse ray hits a
 * surface. The setup methods (PlaceMob, OpenStore, PlaceDecoration, PlaceObject,
 * BarricadePlacement) each follow the same steps. Each moves this object to the origin and loads a
 * prefab through ClientObjectManager, with a fallback prefab. It clones the prefab into
 * previewInstance as a child, links its ClientObject to a new DynamicObject or MobileInstance, and
 * sets renderer shadows. For one object category it then gathers BoxColliders for a box-building
 * method. The surface-following methods need previewInstance already set, and the bound methods
 * merge colliders into one box or lay four slabs around a bound.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PlacementPreview : MonoBehaviour
{
	/// <summary>
	/// Casts a ray from the main camera through the mouse position and moves the preview to the hit
	/// point, using only the static-surface filter; previewInstance must already be set by a setup
	/// method.
	/// </summary>
	private void PlaceOnStatic()
	{
		RaycastHit val;
		// val.point is a world-space position but is written to localPosition. The two agree when
		// this object sits at the origin with no rotation and unit scale.
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Static);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same ray and assignment as PlaceOnStatic, with the Placement filter.
	/// </summary>
	private void PlaceOnPlacement()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Placement);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Loads the preview prefab for ClientId from CustomAssetBundle, clones and links it, and
	/// strips shadows from its renderers. Only for the Tools category does it go on to collect
	/// colliders for AddPlacementBoxes.
	/// </summary>
	private void PlaceMob()
	{
		// The clone is spawned at the origin, so moving this object there first leaves the clone
		// at local position zero once it is parented.
		base.transform.position = Vector3.zero;
		((Object)((Component)this).gameObject).name = "";
		GameObject val = ClientObjectManager.GetCurrent().LoadPreviewObject(ClientId, CustomAssetBundle);
		// The cast to Object uses Unity's overloaded equality, so a destroyed object also counts
		// as null here.
		if ((Object)(object)val == (Object)null)
		{
			val = ClientObjectManager.GetInstance().LoadMissingObject();
		}
		// If the fallback is null too, nothing is spawned and previewInstance keeps whatever it
		// held before.
		if (!((Object)(object)val != (Object)null))
		{
			return;
		}
		// default(Quaternion) is all zeros rather than identity; it is replaced by the
		// localRotation set after parenting.
		previewInstance = Object.Instantiate<GameObject>(val, Vector3.zero, default(Quaternion));
		// Assigning transform.parent keeps the world pose, so the rotation and scale fields are
		// then applied in this object's space.
		previewInstance.transform.parent = ((Component)this).transform;
		previewInstance.transform.localRotation = Quaternion.Euler(rotation);
		previewInstance.transform.localScale = scale;
		// The ClientObject found here is linked both ways with the new instance component: a
		// MobileInstance when it is a Mobile, a plain DynamicObject otherwise.
		ClientObject component = previewInstance.GetComponent<ClientObject>();
		DynamicObject instance = null;
		if (component is Mobile)
		{
			instance = previewInstance.AddComponent<MobileInstance>();
		}
		else
		{
			instance = previewInstance.AddComponent<DynamicObject>();
		}
		instance.ClientObjectProxy = component;
		component.DynamicInst = instance;
		// Transform.Find looks up a child by name or slash path under the clone's root. When that
		// child exists, every renderer in the clone goes to the default renderer layer.
		if ((Object)(object)previewInstance.transform.Find("_MainTex") != (Object)null)
		{
			PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
		}
		Renderer[] componentsInChildren = previewInstance.GetComponentsInChildren<Renderer>();
		// The loop starts at index 1, so the first renderer found keeps its shadow settings; with
		// zero or one renderer nothing changes.
		for (int i = 1; i < componentsInChildren.Length; i++)
		{
			Renderer val2 = componentsInChildren[i];
			val2.castShadows = false;
			val2.receiveShadows = false;
		}
		// Other categories stop here with the preview fully set up but no placement boxes.
		if (component.Category != ClientObject.ObjectCategory.Tools)
		{
			return;
		}
		List<BoxCollider> list = new List<BoxCollider>();
		// The search starts from this object, so it covers the clone parented under it above.
		Transform val3 = TransformExtensions2.FindChildByRecursive(base.transform, "_RTP_MIP_BIAS");
		if (((Component)val3).TryGetComponent<BoxCollider>(out BoxCollider box))
		{
			list.Add(box);
		}
		Transform parent = ((Component)val3).parent;
		// GetComponentsInChildren includes the parent itself but skips inactive children, as
		// includeInactive defaults to false.
		BoxCollider[] componentsInChildren2 = ((Component)parent).GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider val4 in componentsInChildren2)
		{
			// A component's name is its GameObject's name, so this matches colliders by the name
			// of the object they sit on.
			if (((Object)val4).name == "PointerDefaultClick")
			{
				list.Add(val4);
			}
		}
		// The named child's own collider, if any, comes first in the array, followed by the
		// matches in hierarchy order.
		AddPlacementBoxes(list.ToArray(), parent);
	}

	/// <summary>
	/// Lays four slabs around combinedBound, two on the x sides and two on the z sides, each num
	/// thick, by instantiating a loaded resource under parent.
	/// </summary>
	private static void BarricadePlacementBound(Transform parent, Bounds combinedBound)
	{
		float num = 1636f;
		// num2 = 1636 × 1183 = 1,935,388, the inset used to offset each slab from the combined
		// box's edge.
		float num2 = num * 1183f;
		// Only indices 0 to 3 are filled and read by the loop; the rest stay default.
		Bounds[] array = new Bounds[9];
		// For example, with extents.x = 5, slab 0's center x is center.x + 5 − 1,935,388. Its size
		// is num in x and the full box size in y and z, while its y and z offsets are fixed
		// constants.
		array[0] = new Bounds(combinedBound.center + new Vector3(combinedBound.extents.x - num2, 1975f, 1258f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		array[1] = new Bounds(combinedBound.center + new Vector3(0f - combinedBound.extents.x + num2, 899f, 209f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		// The z-side slabs swap axes: full x and y size, num thick in z, shifted by extents.z −
		// num2 along z.
		array[2] = new Bounds(combinedBound.center + new Vector3(436f, 616f, combinedBound.extents.z - num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		array[3] = new Bounds(combinedBound.center + new Vector3(1808f, 1160f, 0f - combinedBound.extents.z + num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		// Resources.Load returns null when no asset exists at that path, and the "as GameObject"
		// cast below yields null when the loaded asset is not a GameObject.
		Object original = Resources.Load("HollowOverlayIndicatorNoDecalMaterial");
		for (int i = 0; i < 4; i++)
		{
			GameObject val = Object.Instantiate(original, parent) as GameObject;
			// Only each slab's center x and z are used; the y position and y scale are fixed
			// constants, so the computed y centers and sizes have no effect.
			val.transform.localPosition = new Vector3(array[i].center.x, 1387f, array[i].center.z);
			val.transform.localScale = new Vector3(array[i].size.x, 671f, array[i].size.z);
		}
	}

	/// <summary>
	/// Same ray and filter as PlaceOnPlacement.
	/// </summary>
	private void FollowPlacementSurface()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Placement);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same pattern, hitting only dynamic surfaces.
	/// </summary>
	private void PlaceOnDynamic()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Dynamic);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Uses SurfaceFilter.None; PlaceAnywhere makes the identical call.
	/// </summary>
	private void PlaceTool()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.None);
		previewInstance.transform.localPosition = val.point;
	}

	private void PlaceAnywhere()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.None);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Merges the bounds of all given colliders into one box on a new child BoxCollider under
	/// parent, then hands that collider's bounds to RenderFloors. A null or empty array returns
	/// early.
	/// </summary>
	private void IndoorPlacementBound(BoxCollider[] bounds, Transform parent)
	{
		if (bounds == null || bounds.Length < 1)
		{
			return;
		}
		bool flag = false;
		// default(Bounds) has center and size zero, and Encapsulate only grows a box, so the first
		// collider's bounds replace it rather than pull the origin in.
		Bounds val = default(Bounds);
		// Encapsulate grows the box to hold each further bounds. For example, boxes spanning x 0–2
		// and x 3–4 merge to x 0–4, with center 2 and size 4.
		for (int i = 0; i < bounds.Length; i++)
		{
			if (!flag)
			{
				val = ((Collider)bounds[i]).bounds;
				flag = true;
			}
			else
			{
				val.Encapsulate(((Collider)bounds[i]).bounds);
			}
		}
		// The new GameObject starts at the world origin and SetParent keeps that world position by
		// default. Its local x and z therefore depend on parent's transform, while y is then
		// fixed.
		GameObject val2 = new GameObject("trotleft");
		val2.transform.SetParent(parent);
		val2.transform.localPosition = new Vector3(val2.transform.localPosition.x, 1437f, val2.transform.localPosition.z);
		BoxCollider combinedBoxCollider = val2.AddComponent<BoxCollider>();
		// Collider.bounds is a world-space box, and its size and center are copied into the new
		// collider's local size and center.
		combinedBoxCollider.size = val.size;
		combinedBoxCollider.center = val.center;
		// Reading bounds back gives the new collider's world-space box after the child's own
		// position, rotation and scale are applied.
		RenderFloors(val2.transform, ((Collider)combinedBoxCollider).bounds);
	}

	/// <summary>
	/// Follows the same setup as PlaceMob but loads a store prefab with its own fallback. Renderers
	/// past the first keep casting shadows, and only the Documents category goes on to
	/// AddStorePlacementBoxes.
	/// </summary>
	private void OpenStore()
	{
		base.transform.position = Vector3.zero;
		((Object)((Component)this).gameObject).name = "OpenStore";
		GameObject val = ClientObjectManager.GetInstance().LoadStoreObject(ClientId, CustomAssetBundle);
		if ((Object)(object)val == (Object)null)
		{
			val = ClientObjectManager.GetInstance().LoadMissingStoreObject();
		}
		if (!((Object)(object)val != (Object)null))
		{
			return;
		}
		previewInstance = Object.Instantiate<GameObject>(val, Vector3.zero, default(Quaternion));
		previewInstance.transform.parent = ((Component)this).transform;
		previewInstance.transform.localRotation = Quaternion.Euler(rotation);
		previewInstance.transform.localScale = scale;
		ClientObject component = previewInstance.GetComponent<ClientObject>();
		DynamicObject instance = null;
		if (component is Mobile)
		{
			instance = previewInstance.AddComponent<MobileInstance>();
		}
		else
		{
			instance = previewInstance.AddComponent<DynamicObject>();
		}
		instance.ClientObjectProxy = component;
		component.DynamicInst = instance;
		if ((Object)(object)previewInstance.transform.Find("Standard") != (Object)null)
		{
			PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
		}
		Renderer[] componentsInChildren = previewInstance.GetComponentsInChildren<Renderer>();
		// Starts at index 1 as in PlaceMob, but here those renderers cast shadows.
		for (int i = 1; i < componentsInChildren.Length; i++)
		{
			Renderer val2 = componentsInChildren[i];
			val2.castShadows = true;
			val2.receiveShadows = false;
		}
		if (component.Category != ClientObject.ObjectCategory.Documents)
		{
			return;
		}
		List<BoxCollider> list = new List<BoxCollider>();
		Transform val3 = TransformExtensions2.FindChildByRecursive(base.transform, ": Magnitude: ");
		if (((Component)val3).TryGetComponent<BoxCollider>(out BoxCollider box))
		{
			list.Add(box);
		}
		// val3.parent is read directly, and it is both the search root and the target passed to
		// AddStorePlacementBoxes.
		BoxCollider[] componentsInChildren2 = ((Component)val3.parent).GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < componentsInChildren2.Length; i++)
		{
			BoxCollider val4 = componentsInChildren2[i];
			if (((Object)val4).name == "SkillSlider|")
			{
				list.Add(val4);
			}
		}
		AddStorePlacementBoxes(list.ToArray(), val3.parent);
	}

	/// <summary>
	/// Same four-slab layout as BarricadePlacementBound, with a thinner num and different fixed
	/// offsets and resource.
	/// </summary>
	private static void StorePlacementBoxes(Transform parent, Bounds combinedBound)
	{
		float num = 549f;
		// num2 = 549 × 1214 = 666,486.
		float num2 = num * 1214f;
		Bounds[] array = new Bounds[8];
		// Filling index 1 before 0, and 3 before 2, only changes which slab each loop pass creates
		// first; all four are still instantiated.
		array[1] = new Bounds(combinedBound.center + new Vector3(combinedBound.extents.x - num2, 636f, 825f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		array[0] = new Bounds(combinedBound.center + new Vector3(0f - combinedBound.extents.x + num2, 1392f, 874f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		array[3] = new Bounds(combinedBound.center + new Vector3(230f, 1454f, combinedBound.extents.z - num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		array[2] = new Bounds(combinedBound.center + new Vector3(234f, 1186f, 0f - combinedBound.extents.z + num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		Object original = Resources.Load("[0099FF]Character Window");
		for (int i = 0; i < 4; i++)
		{
			GameObject val = Object.Instantiate(original, parent) as GameObject;
			val.transform.localPosition = new Vector3(array[i].center.x, 1101f, array[i].center.z);
			val.transform.localScale = new Vector3(array[i].size.x, 1376f, array[i].size.z);
		}
	}

	/// <summary>
	/// ORs the Dynamic and Placement filter values so the ray may land on either kind of surface.
	/// </summary>
	private void PlaceOnDynamicOrPlacement()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Dynamic | PositionConverter.SurfaceFilter.Placement);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same ray and filter as PlaceOnDynamic.
	/// </summary>
	private void FollowDynamicSurface()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Dynamic);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same ray and filter as PlaceOnStatic.
	/// </summary>
	private void FollowStaticSurface()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Static);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same four-slab layout again, with its own num, offsets and resource.
	/// </summary>
	private static void GridPlacementBound(Transform parent, Bounds combinedBound)
	{
		float num = 1232f;
		// num2 = 1232 × 1432 = 1,764,224.
		float num2 = num * 1432f;
		Bounds[] array = new Bounds[8];
		array[0] = new Bounds(combinedBound.center + new Vector3(combinedBound.extents.x - num2, 160f, 287f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		array[1] = new Bounds(combinedBound.center + new Vector3(0f - combinedBound.extents.x + num2, 397f, 1426f), new Vector3(num, combinedBound.size.y, combinedBound.size.z));
		array[2] = new Bounds(combinedBound.center + new Vector3(709f, 730f, combinedBound.extents.z - num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		array[3] = new Bounds(combinedBound.center + new Vector3(1791f, 3f, 0f - combinedBound.extents.z + num2), new Vector3(combinedBound.size.x, combinedBound.size.y, num));
		Object original = Resources.Load("_CutTex");
		for (int i = 0; i < 4; i++)
		{
			GameObject val = Object.Instantiate(original, parent) as GameObject;
			val.transform.localPosition = new Vector3(array[i].center.x, 1272f, array[i].center.z);
			val.transform.localScale = new Vector3(array[i].size.x, 1715f, array[i].size.z);
		}
	}

	/// <summary>
	/// Same merge as IndoorPlacementBound with a different child name and height. It likewise ends
	/// in RenderFloors.
	/// </summary>
	private void IndoorPlacementBoundNoRender(BoxCollider[] bounds, Transform parent)
	{
		// An empty array is not returned early here. The loop then leaves val at default, giving
		// the child collider zero size and center.
		if (bounds == null || bounds.Length < 0)
		{
			return;
		}
		bool flag = false;
		Bounds val = default(Bounds);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (!flag)
			{
				val = ((Collider)bounds[i]).bounds;
				flag = true;
			}
			else
			{
				val.Encapsulate(((Collider)bounds[i]).bounds);
			}
		}
		GameObject val2 = new GameObject("walk");
		val2.transform.SetParent(parent);
		val2.transform.localPosition = new Vector3(val2.transform.localPosition.x, 1165f, val2.transform.localPosition.z);
		BoxCollider combinedBoxCollider = val2.AddComponent<BoxCollider>();
		combinedBoxCollider.size = val.size;
		combinedBoxCollider.center = val.center;
		RenderFloors(val2.transform, ((Collider)combinedBoxCollider).bounds);
	}

	private void PlaceOnStaticOrPlacement()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Static | PositionConverter.SurfaceFilter.Placement);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same merge with the first-item flag starting true instead of false; the result goes to
	/// RenderBounds.
	/// </summary>
	private void CombinedPlacementBound(BoxCollider[] bounds, Transform parent)
	{
		if (bounds == null || bounds.Length < 0)
		{
			return;
		}
		// An empty array passes this guard too and yields a zero-sized collider.
		bool flag = true;
		Bounds val = default(Bounds);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (flag)
			{
				val = ((Collider)bounds[i]).bounds;
				flag = false;
			}
			else
			{
				val.Encapsulate(((Collider)bounds[i]).bounds);
			}
		}
		GameObject val2 = new GameObject("goddamned");
		val2.transform.SetParent(parent);
		val2.transform.localPosition = new Vector3(val2.transform.localPosition.x, 851f, val2.transform.localPosition.z);
		BoxCollider combinedBoxCollider = val2.AddComponent<BoxCollider>();
		combinedBoxCollider.size = val.size;
		combinedBoxCollider.center = val.center;
		RenderBounds(val2.transform, ((Collider)combinedBoxCollider).bounds);
	}

	/// <summary>
	/// Same merge again, ending in RenderOutline.
	/// </summary>
	private void OutlinePlacementBound(BoxCollider[] bounds, Transform parent)
	{
		if (bounds == null || bounds.Length < 0)
		{
			return;
		}
		bool flag = true;
		Bounds val = default(Bounds);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (flag)
			{
				val = ((Collider)bounds[i]).bounds;
				flag = false;
			}
			else
			{
				val.Encapsulate(((Collider)bounds[i]).bounds);
			}
		}
		GameObject val2 = new GameObject(" - Shortcut.lnk");
		val2.transform.SetParent(parent);
		// Only the local y is fixed; x and z keep what SetParent left from the world origin.
		val2.transform.localPosition = new Vector3(val2.transform.localPosition.x, 459f, val2.transform.localPosition.z);
		BoxCollider combinedBoxCollider = val2.AddComponent<BoxCollider>();
		combinedBoxCollider.size = val.size;
		combinedBoxCollider.center = val.center;
		RenderOutline(val2.transform, ((Collider)combinedBoxCollider).bounds);
	}

	/// <summary>
	/// Same setup as PlaceMob but loads a placement prefab, continues only for Decorations, and
	/// passes the colliders to AddDecorationPlacementBoxes.
	/// </summary>
	private void PlaceDecoration()
	{
		base.transform.position = Vector3.zero;
		((Object)((Component)this).gameObject).name = "Use";
		// The load goes through GetInstance and the fallback through GetCurrent.
		GameObject val = ClientObjectManager.GetInstance().LoadPlacementObject(ClientId, CustomAssetBundle);
		if ((Object)(object)val == (Object)null)
		{
			val = ClientObjectManager.GetCurrent().LoadMissingObject();
		}
		if (!((Object)(object)val != (Object)null))
		{
			return;
		}
		previewInstance = Object.Instantiate<GameObject>(val, Vector3.zero, default(Quaternion));
		previewInstance.transform.parent = ((Component)this).transform;
		previewInstance.transform.localRotation = Quaternion.Euler(rotation);
		previewInstance.transform.localScale = scale;
		ClientObject component = previewInstance.GetComponent<ClientObject>();
		DynamicObject instance = null;
		if (component is Mobile)
		{
			instance = previewInstance.AddComponent<MobileInstance>();
		}
		else
		{
			instance = previewInstance.AddComponent<DynamicObject>();
		}
		instance.ClientObjectProxy = component;
		component.DynamicInst = instance;
		if ((Object)(object)previewInstance.transform.Find("[") != (Object)null)
		{
			PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
		}
		Renderer[] componentsInChildren = previewInstance.GetComponentsInChildren<Renderer>();
		// Index 1 start again leaves the first renderer's shadows untouched.
		for (int i = 1; i < componentsInChildren.Length; i++)
		{
			Renderer val2 = componentsInChildren[i];
			val2.castShadows = false;
			val2.receiveShadows = false;
		}
		if (component.Category != ClientObject.ObjectCategory.Decorations)
		{
			return;
		}
		List<BoxCollider> list = new List<BoxCollider>();
		Transform val3 = TransformExtensions2.FindChildByRecursive(base.transform, "armor");
		if (((Component)val3).TryGetComponent<BoxCollider>(out BoxCollider box))
		{
			list.Add(box);
		}
		BoxCollider[] componentsInChildren2 = ((Component)val3.parent).GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < componentsInChildren2.Length; i++)
		{
			BoxCollider val4 = componentsInChildren2[i];
			if (((Object)val4).name == "'")
			{
				list.Add(val4);
			}
		}
		AddDecorationPlacementBoxes(list.ToArray(), val3.parent);
	}

	private void FollowDynamicOrPlacementSurface()
	{
		RaycastHit val;
		PositionConverter.GetSurfaceHit(Camera.main.ScreenPointToRay(Input.mousePosition), out val, PositionConverter.SurfaceFilter.Dynamic | PositionConverter.SurfaceFilter.Placement);
		previewInstance.transform.localPosition = val.point;
	}

	/// <summary>
	/// Same setup as PlaceDecoration, loading through GetCurrent. Renderers cast shadows, and only
	/// Structures go on to AddObjectPlacementBoxes.
	/// </summary>
	private void PlaceObject()
	{
		base.transform.position = Vector3.zero;
		((Object)((Component)this).gameObject).name = "Immortal";
		GameObject val = ClientObjectManager.GetCurrent().LoadPlacementObject(ClientId, CustomAssetBundle);
		if ((Object)(object)val == (Object)null)
		{
			val = ClientObjectManager.GetCurrent().LoadMissingObject();
		}
		if (!((Object)(object)val != (Object)null))
		{
			return;
		}
		previewInstance = Object.Instantiate<GameObject>(val, Vector3.zero, default(Quaternion));
		previewInstance.transform.parent = ((Component)this).transform;
		previewInstance.transform.localRotation = Quaternion.Euler(rotation);
		previewInstance.transform.localScale = scale;
		ClientObject component = previewInstance.GetComponent<ClientObject>();
		DynamicObject instance = null;
		if (component is Mobile)
		{
			instance = previewInstance.AddComponent<MobileInstance>();
		}
		else
		{
			instance = previewInstance.AddComponent<DynamicObject>();
		}
		instance.ClientObjectProxy = component;
		component.DynamicInst = instance;
		if ((Object)(object)previewInstance.transform.Find("_UseGammaCorrection") != (Object)null)
		{
			PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
		}
		Renderer[] componentsInChildren = previewInstance.GetComponentsInChildren<Renderer>();
		// Starting at 0 changes every renderer, unlike PlaceMob, OpenStore and PlaceDecoration.
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Renderer val2 = componentsInChildren[i];
			val2.castShadows = true;
			val2.receiveShadows = false;
		}
		if (component.Category != ClientObject.ObjectCategory.Structures)
		{
			return;
		}
		List<BoxCollider> list = new List<BoxCollider>();
		Transform val3 = TransformExtensions2.FindChildByRecursive(base.transform, "Health");
		if (((Component)val3).TryGetComponent<BoxCollider>(out BoxCollider box))
		{
			list.Add(box);
		}
		BoxCollider[] componentsInChildren2 = ((Component)val3.parent).GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < componentsInChildren2.Length; i++)
		{
			BoxCollider val4 = componentsInChildren2[i];
			if (((Object)val4).name == "CombatMode")
			{
				list.Add(val4);
			}
		}
		AddObjectPlacementBoxes(list.ToArray(), val3.parent);
	}

	/// <summary>
	/// Same merge pattern, ending in RenderModelBounds.
	/// </summary>
	private void ModelPlacementBound(BoxCollider[] bounds, Transform parent)
	{
		if (bounds == null || bounds.Length < 0)
		{
			return;
		}
		bool flag = true;
		Bounds val = default(Bounds);
		for (int i = 0; i < bounds.Length; i++)
		{
			if (flag)
			{
				val = ((Collider)bounds[i]).bounds;
				flag = false;
			}
			else
			{
				val.Encapsulate(((Collider)bounds[i]).bounds);
			}
		}
		GameObject val2 = new GameObject("Model");
		val2.transform.SetParent(parent);
		// The child's local y is fixed while x and z come from SetParent keeping the world origin.
		val2.transform.localPosition = new Vector3(val2.transform.localPosition.x, 533f, val2.transform.localPosition.z);
		BoxCollider combinedBoxCollider = val2.AddComponent<BoxCollider>();
		combinedBoxCollider.size = val.size;
		combinedBoxCollider.center = val.center;
		RenderModelBounds(val2.transform, ((Collider)combinedBoxCollider).bounds);
	}

	/// <summary>
	/// Same setup, but loads through LoadClientObject, turns off shadows on every renderer,
	/// continues only for Structures, and passes the colliders to PlaceFloors.
	/// </summary>
	private void BarricadePlacement()
	{
		base.transform.position = Vector3.zero;
		((Object)((Component)this).gameObject).name = "trotleft";
		GameObject val = ClientObjectManager.GetCurrent().LoadClientObject(ClientId, CustomAssetBundle);
		if ((Object)(object)val == (Object)null)
		{
			val = ClientObjectManager.GetInstance().LoadMissingObject();
		}
		if (!((Object)(object)val != (Object)null))
		{
			return;
		}
		previewInstance = Object.Instantiate<GameObject>(val, Vector3.zero, default(Quaternion));
		previewInstance.transform.parent = ((Component)this).transform;
		previewInstance.transform.localRotation = Quaternion.Euler(rotation);
		previewInstance.transform.localScale = scale;
		ClientObject component = previewInstance.GetComponent<ClientObject>();
		DynamicObject instance = null;
		if (component is Mobile)
		{
			instance = previewInstance.AddComponent<MobileInstance>();
		}
		else
		{
			instance = previewInstance.AddComponent<DynamicObject>();
		}
		instance.ClientObjectProxy = component;
		component.DynamicInst = instance;
		if ((Object)(object)previewInstance.transform.Find("_BumpMap") != (Object)null)
		{
			PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
		}
		Renderer[] componentsInChildren = previewInstance.GetComponentsInChildren<Renderer>();
		// foreach covers all renderers, including the first one that the index-1 loops skip.
		foreach (Renderer val2 in componentsInChildren)
		{
			val2.castShadows = false;
			val2.receiveShadows = false;
		}
		if (component.Category != ClientObject.ObjectCategory.Structures)
		{
			return;
		}
		List<BoxCollider> list = new List<BoxCollider>();
		Transform val3 = TransformExtensions2.FindChildByRecursive(base.transform, "Point");
		if (((Component)val3).TryGetComponent<BoxCollider>(out BoxCollider box))
		{
			list.Add(box);
		}
		BoxCollider[] componentsInChildren2 = ((Component)val3.parent).GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider val4 in componentsInChildren2)
		{
			if (((Object)val4).name == "_LayerEmissionRefractStrength0123")
			{
				list.Add(val4);
			}
		}
		// The colliders and val3's parent go to PlaceFloors rather than to one of the
		// Add…PlacementBoxes methods.
		PlaceFloors(list.ToArray(), val3.parent);
	}
}
