/*
 * Clones a hidden template scene object under a parent object and eases each clone's horizontal
 * scale toward a target size, and also projects the mouse position onto colliders. Initialize must
 * run before Create, because Create uses the template and parent that Initialize finds. Each
 * frame, the returned DecalAnimator's Update positions the clone and advances its scale animation.
 */
using UnityEngine;

internal class DecalSpawner
{
	private static Ray ClickRay;

	public static GameObject ParentAnchor;

	public static GameObject TemplateObject;

	public static void Initialize()
	{
		DecalSpawner.ParentAnchor = GameObject.Find("Decals");
		// The template is found only once and then deactivated, so only clones, which Create
		// activates, stay visible.
		if (!DecalSpawner.TemplateObject)
		{
			DecalSpawner.TemplateObject = GameObject.Find("DecalTemplate");
			DecalSpawner.TemplateObject.SetActive(false);
		}
	}

	public static Vector3 ProjectClick()
	{
		DecalSpawner.ClickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		Physics.Raycast(DecalSpawner.ClickRay.origin, DecalSpawner.ClickRay.direction, out hit, 200f);
		if (hit.collider != null)
		{
			return hit.point;
		}
		// A ray hitting nothing within 200 units yields the zero vector.
		return new Vector3(0f, 0f, 0f);
	}

	public static DecalSpawner.DecalAnimator Create(double size)
	{
		DecalSpawner.DecalAnimator decal = new DecalSpawner.DecalAnimator();
		if (DecalSpawner.TemplateObject != null)
		{
			decal.Instance = Object.Instantiate<GameObject>(DecalSpawner.TemplateObject);
			decal.Instance.name = "DecalInstance";
			if (decal.Instance.GetComponent<Renderer>() != null)
			{
				// HalfExtent is the clone's world half-width on x, and Update divides the size by
				// it.
				decal.HalfExtent = decal.Instance.GetComponent<Renderer>().bounds.extents.x;
			}
			decal.Instance.transform.parent = DecalSpawner.ParentAnchor.transform;
			decal.Instance.SetActive(true);
			decal.SetSize((float)size);
		}
		return decal;
	}

	public class DecalAnimator
	{
		public void SetSize(float size)
		{
			this.TargetScale = size;
			// Resetting elapsed time restarts easing from StartScale, which nothing here updates.
			this.ElapsedTime = 0f;
		}

		public void Destroy()
		{
			Object.Destroy(this.Instance);
		}

		public static float DecelerateInterpolator(float t)
		{
			// Ease-out curve: t = 0.5 gives 0.75.
			return 1f - (1f - t) * (1f - t);
		}

		public void Update(Vector3 position)
		{
			if (this.Instance != null)
			{
				this.Instance.transform.position = position;
				if (this.ElapsedTime > this.Duration)
				{
					// Clamping keeps t at most 1, so scale settles exactly at TargetScale.
					this.ElapsedTime = this.Duration;
				}
				float num = this.ElapsedTime / this.Duration;
				num = DecalAnimator.DecelerateInterpolator(num);
				// Example: start 1, target 3, 0.25 s of 0.5 s gives t = 0.5, eased 0.75, scale
				// 2.5.
				this.CurrentScale = this.StartScale + (this.TargetScale - this.StartScale) * num;
				this.ElapsedTime += Time.deltaTime;
				this.Instance.transform.localScale = new Vector3(this.CurrentScale / this.HalfExtent, this.Instance.transform.localScale.y, this.CurrentScale / this.HalfExtent);
			}
		}

		public GameObject Instance;

		public float HalfExtent;

		public float ElapsedTime;

		public float StartScale = 1f;

		public float CurrentScale = 1f;

		public float TargetScale = 1f;

		public float Duration = 0.5f;
	}
}
