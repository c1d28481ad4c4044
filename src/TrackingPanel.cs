/*
 * Keeps one arrow child for each blocked, non-mountable, living mobile that is off screen, pinned
 * to the screen edge facing that mobile. Each frame Update reads the camera yaw, calls
 * DoUpdateArrow for each qualifying mobile, then destroys any child whose name it did not record.
 * The child name "Arrow" plus ObjectId is the key both methods share.
 */
using System;
using System.Collections.Generic;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public class TrackingPanel : MonoBehaviour
{
	[Flags]
	private enum ScreenEdges
	{
		None = 0,
		Top = 1,
		Right = 2,
		Bottom = 4,
		Left = 8
	}

	public GameObject TrackingArrow;

	
	/// <summary>
	/// Finds or creates the mobile's arrow, then places and rotates it, or destroys it when the
	/// mobile is on screen.
	/// </summary>
	public void DoUpdateArrow(MobileInstance mobile, float cameraYaw)
	{
		var transform = base.transform.Find("Arrow" + mobile.ObjectId);
		var goal = (transform == null) ? null : transform.gameObject;
		var edge = ScreenEdges.None;
		var num = 0f;
		var position = Vector3.zero;
		if (mobile.IsOffScreen())
		{
			var vec = PositionConverter.CreateFromVector3(GameObjectSingleton<ApplicationController>.Instance.Player.transform.position);
			var vec2 = PositionConverter.CreateFromVector3(mobile.transform.position);
			// Bearing relative to the camera; % keeps the sign, so -30 becomes 330 below and falls
			// in the Top case.
			var num2 = (vec.YAngleTo(vec2) - cameraYaw) % 360f;
			if (num2 < 0f)
			{
				num2 += 360f;
			}
			if (num2 >= 45f && num2 < 135f)
			{
				edge = ScreenEdges.Right;
				num = -1f * num2;
				// 0.0174532924 is pi/180. At 90 degrees the tangent is 0, so the arrow sits
				// mid-height on the right edge.
				var num3 = Mathf.Tan((num2 - 90f) * 0.0174532924f) * ((float)Screen.width / 2f);
				// Local y runs from 0 at the top to -Screen.height at the bottom.
				position = new Vector3((float)Screen.width, -((float)Screen.height / 2f + num3), 0f);
			}
			else if (num2 >= 135f && num2 < 225f)
			{
				edge = ScreenEdges.Bottom;
				num = -1f * num2;
				var num4 = Mathf.Tan((num2 - 180f) * 0.0174532924f) * ((float)Screen.height / 2f);
				position = new Vector3((float)Screen.width / 2f - num4, (float)(-(float)Screen.height), 0f);
			}
			else if (num2 >= 225f && num2 < 315f)
			{
				edge = ScreenEdges.Left;
				num = -1f * num2;
				var num5 = Mathf.Tan((num2 - 270f) * 0.0174532924f) * ((float)Screen.width / 2f);
				position = new Vector3(0f, -((float)Screen.height / 2f - num5), 0f);
			}
			else
			{
				edge = ScreenEdges.Top;
				num = -1f * num2;
				var num6 = Mathf.Tan(num2 * 0.0174532924f) * ((float)Screen.height / 2f);
				position = new Vector3((float)Screen.width / 2f + num6, 0f, 0f);
			}
		}
		if (edge != ScreenEdges.None)
		{
			if (goal == null)
			{
				goal = CameraLookup.AddChild(base.gameObject, TrackingArrow);
				goal.name = "Arrow" + mobile.ObjectId;
				goal.GetComponent<TrackingArrow>().OwnerId = mobile.ObjectId;
			}
			goal.transform.localPosition = position;
			goal.transform.rotation = Quaternion.Euler(0f, 0f, num);
			return;
		}
		if (goal != null)
		{
			Destroy(goal);
		}
	}

	private void Start()
	{
	}
	
	private void Update()
	{
		var hashSet = new HashSet<string>();
		// Yaw used when there is no input controller.
		float num = 315f;
		var inputController = InputController.Instance;
		if (inputController != null)
		{
			num = inputController.transform.localEulerAngles.y;
		}
		foreach (var mobileInstance in ClientObjectManager.Instance.MobileInstances)
		{
			if (mobileInstance.InteractionBlocked && !mobileInstance.IsMountable && !mobileInstance.IsDead)
			{
				DoUpdateArrow(mobileInstance, num);
				hashSet.Add("Arrow" + mobileInstance.ObjectId);
			}
		}
		for (var i = 0; i < base.transform.childCount; i++)
		{
			var child = base.transform.GetChild(i);
			if (!hashSet.Contains(child.gameObject.name))
			{
				// Destroy is deferred to the end of the frame, so childCount and indices stay
				// valid during this loop.
				Destroy(child.gameObject);
			}
		}
	}
}
