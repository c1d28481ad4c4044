using System.Linq;
using UnityEngine;

public partial class ObjectTransparencyController : MonoBehaviour
{
	private void SetAlphaInAllMaterials(Material[] materials, float targetAlpha)
	{
		if (materials == null || materials.Length == 0)
			return;

		for (int i = 0; i < materials.Length; i++)
		{
			Color color = materials[i].GetColor("_Color");
			color.a = targetAlpha;
			materials[i].SetColor("_Color", color);
		}
	}

	public void Update()
	{
		if (cameraTransform == null && Camera.main != null)
		{
			cameraTransform = Camera.main.transform;
		}

		frameCounter++;

		if (boundsCollider != null && cameraTransform != null)
		{
			RaycastHit[] array = new RaycastHit[0];
			Ray ray = default(Ray);
			ray.origin = targetTransform.position;
			ray.direction = cameraTransform.position - targetTransform.position;
			float rayDistance = Vector3.Distance(cameraTransform.position, targetTransform.position);

			// Rays are cast both ways because Physics.RaycastAll does not report a collider whose
			// surface the ray starts inside, and reports each collider only on its entering face;
			// the reverse ray catches those. The range is the distance between target and camera,
			// so only colliders between them are hit.
			array = Physics.RaycastAll(ray.origin, ray.direction, rayDistance, fadeLayerMask);

			RaycastHit[] array2 = new RaycastHit[0];
			Ray ray2 = default(Ray);
			ray2.origin = cameraTransform.position;
			ray2.direction = targetTransform.position - cameraTransform.position;

			array2 = Physics.RaycastAll(ray2.origin, ray2.direction, rayDistance, fadeLayerMask);

			// Union merges duplicates only when two hits compare equal field by field, so one
			// collider hit from both sides can appear twice.
			RaycastHit[] array3 = array.Union(array2).ToArray();

			foreach (RaycastHit raycastHit in array3)
			{
				Renderer renderer2 = raycastHit.collider.GetComponent<Renderer>();
				GetFadeObjects(raycastHit.collider);
			}

			UpdateFadeData();
		}
	}
}
