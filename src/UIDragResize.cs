/*
 * Resizes a target widget by dragging. Drag start builds a plane through three of the widget's
 * corners and records the ray hit point, local position and size. Each drag step turns the
 * world-space movement since that hit into an offset along the widget's local axes and passes it,
 * with the size limits, to the resize call. Drag end clears the flag.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag-Resize Widget")]
public class UIDragResize : MonoBehaviour
{
	public UIWidget target;

	public UIWidget.PivotPoint pivot = UIWidget.PivotPoint.BottomRight;

	public int minWidth = 100;

	public int minHeight = 100;

	public int maxWidth = 100000;

	public int maxHeight = 100000;

	public bool updateAnchors;

	private Plane mPlane;

	private Vector3 mRayPos;

	private Vector3 mLocalPos;

	private int mWidth;

	private int mHeight;

	private bool mDragging;

	private void OnDrag(Vector2 delta)
	{
		if (!mDragging || !(target != null))
		{
			return;
		}
		Ray ray = UICamera.JHDKCMHOLLI;
		if (mPlane.Raycast(ray, out var result))
		{
			Transform t = target.GLPNLFLCMOE;
			// Restoring the start position and size first measures each offset from the drag start
			// rather than adding up per-frame changes.
			t.localPosition = mLocalPos;
			target.AJFFKOGEENE = mWidth;
			target.NJNOBHMINPM = mHeight;
			Vector3 point = ray.GetPoint(result);
			Vector3 vector = point - mRayPos;
			t.position += vector;
			// Removing the local rotation expresses the offset along the widget's own axes.
			Vector3 vector2 = Quaternion.Inverse(t.localRotation) * (t.localPosition - mLocalPos);
			t.localPosition = mLocalPos;
			GPNNJCLNLLB.ResizeWidget(target, pivot, vector2.x, vector2.y, minWidth, minHeight, maxWidth, maxHeight);
			if (updateAnchors)
			{
				target.BroadcastMessage("UpdateAnchors");
			}
		}
	}

	private void OnDragStart()
	{
		if (target != null)
		{
			Vector3[] corners = target.ECAIGGCHDJL;
			mPlane = new Plane(corners[0], corners[1], corners[3]);
			Ray ray = UICamera.JHDKCMHOLLI;
			if (mPlane.Raycast(ray, out var result))
			{
				mRayPos = ray.GetPoint(result);
				mLocalPos = target.GLPNLFLCMOE.localPosition;
				mWidth = target.AJFFKOGEENE;
				mHeight = target.NJNOBHMINPM;
				// Set only when the ray hits the plane; otherwise OnDrag ignores this drag.
				mDragging = true;
			}
		}
	}

	private void OnDragEnd()
	{
		mDragging = false;
	}
}
