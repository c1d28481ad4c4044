/*
 * Keeps a public minimum node size and two sets of path and collision nodes, each held once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using UnityEngine;
public partial class CollisionMapVisualizer : MonoBehaviour {
	/// <summary>
	/// Being public, Unity serializes this and lets it be edited in the Inspector.
	/// </summary>
	public float MinNodeSize = 0.5f;
	private HashSet<AStarNode> visitedPathNodes = new HashSet<AStarNode>();
	private HashSet<CollisionNode> visitedNodes = new HashSet<CollisionNode>();
}
