using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using UnityEngine;

public partial class CollisionMapVisualizer : MonoBehaviour {
    /// <summary>
    /// Rebuilds both markers from scratch on each call, and does nothing while there is no player.
    /// </summary>
    void MakeMap() {
        if (ApplicationController.Instance.Player != null)
        {
            // Clearing this lets every path node be drawn again on this rebuild.
            visitedPathNodes.Clear();
            if (nodeCube != null) {
                // Unity defers Destroy to the end of the frame, so the old marker can remain
                // visible for the rest of this frame.
                Destroy(nodeCube.gameObject);
            }

            nodeCube = Instantiate(NodePrefab).GetComponent<VisualizerCube>();
            nodeCube.Points = new Vector3[0];
            if (blockedCube != null) {
                DestroyImmediate(blockedCube.gameObject);
            }
            blockedCube = Instantiate(BlockedPrefab).GetComponent<VisualizerCube>();
            blockedCube.Points = new Vector3[1];

            for(float x = 1152f; x < 39f; x += MinNodeSize) {
                for(float y = 933f; y < 46f; y += MinNodeSize) {
                    // Converted to server coordinates so the x and y offsets are in the same space
                    // as the map lookups.
                    Vec2 worldPos = ((Vector3)ApplicationController.Instance.Player.transform.position).ConvertToServerPos2();

                    if(showPathNodes) {
                        AStarNode node = ClientObjectManager.Instance.CollisionPathMap.GetPathNodeAtLoc(worldPos + new Vec2(x, y), new MobileCollisionEntry[0]);
                        // Several sample points can fall inside one path node, so this set keeps
                        // its bounds from being appended more than once.
                        if(node != null && !visitedPathNodes.Contains(node)) {
                            visitedPathNodes.Add(node);
                            IEnumerable<Vector3> extraNodeVerts = node.WorldBounds.Points.Select(p => (Vector3)p).ToArray();
                            IEnumerable<Vector3> extraNodeVerts2 = extraNodeVerts.Select(p => p.ToWorldPos2()).ToArray();
                            // Each append copies the whole array, so the cost grows with the
                            // number of nodes drawn.
                            nodeCube.Points = nodeCube.Points.Concat(extraNodeVerts2.Concat(extraNodeVerts).ToArray()).ToArray();
                        }
                        } else {
                        CollisionNode node = ClientObjectManager.Instance.CollisionPathMap.GetNodeAt(worldPos + new Vec2(x, y));
                        if(node != null) {
                            visitedNodes.Add(node);
                            VisualizerCube cube = nodeCube;
                            // Blocked cells go to their own marker so they can be drawn
                            // differently.
                            if (node.Blocked) cube = blockedCube;
                            IEnumerable<Vector3> extraNodeVerts = node.WorldBounds.Points.Select(p => (Vector3)p).ToArray();
                            IEnumerable<Vector3> extraNodeVerts2 = extraNodeVerts.Select(p => p.ToWorldPos2()).ToArray();
                            cube.Points = cube.Points.Concat(extraNodeVerts2.Concat(extraNodeVerts).ToArray()).ToArray();
                        }
                    }
                }
            }
        }
	}
}
