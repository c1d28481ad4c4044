using CoreUtil;
using CoreUtil.ShardEngineMath;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public partial class ClientObjectManager : MonoBehaviour
{
	private sealed partial class CollisionBoundsClosure
	{
		/// <summary>
		/// Forwards the bounds, together with this closure's Client, to
		/// Manager.GetCollisionEntryFromRect; nothing else is computed here.
		/// </summary>
		internal CoreUtil.CollisionEntry GetCollisionEntry(CoreUtil.ShardEngineMath.Rect3 bounds)
		{
			return Manager.GetCollisionEntryFromRect(Client, bounds);
		}
	}
}
