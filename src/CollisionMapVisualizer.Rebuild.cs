/*
 * Draws the collision map around the player as boxes, rebuilt every five seconds. Each rebuild
 * samples a square grid of offsets around the player's server position and looks up either path
 * nodes or collision nodes in the client's collision path map. Each node found has its footprint
 * raised into a box, and the box's corners are added to the point array of one of two freshly
 * created VisualizerCube objects. Blocked collision nodes go to a separate cube from open ones. In
 * path-node mode every node goes to the node cube and repeats are skipped.
 */
using CoreUtil;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class CollisionMapVisualizer : MonoBehaviour
{
    private void Rebuild()
    {
        // Without a player nothing is rebuilt, and the cubes from the last run stay in the scene.
        if (GameObjectSingleton<ApplicationController>.Instance.Player != null)
        {
            // Clearing here lets each rebuild draw every path node again; the set only keeps one
            // node from being added twice within a pass.
            this.visitedPathNodes.Clear();
            if (this.nodeCube != null)
            {
                UnityEngine.Object.Destroy(this.nodeCube.gameObject);
            }
            // Each run replaces both cubes with new instances that start from empty point arrays,
            // so points never carry over between rebuilds.
            this.nodeCube = UnityEngine.Object.Instantiate<GameObject>(this.NodePrefab).GetComponent<VisualizerCube>();
            this.nodeCube.Points = new Vector3[0];
            if (this.blockedCube != null)
            {
                UnityEngine.Object.DestroyImmediate(this.blockedCube.gameObject);
            }
            this.blockedCube = UnityEngine.Object.Instantiate<GameObject>(this.BlockedPrefab).GetComponent<VisualizerCube>();
            this.blockedCube.Points = new Vector3[0];
            // Offsets run from -5 up to but not including 5 in steps of MinNodeSize, so a step of
            // 1 samples 10 by 10 = 100 locations. A step of zero or less never ends.
            float num = -5f;
            while (num < 5f)
            {
                float num2 = -5f;
                while (num2 < 5f)
                {
                    ShardEngineMath.Vec2 loc = PositionConverter.ConvertToServerPos2(GameObjectSingleton<ApplicationController>.Instance.Player.transform.position);
                    if (this.showPathNodes)
                    {
                        // Several samples can fall inside one large path node, which is why the
                        // node is checked against visitedPathNodes before its corners are added.
                        AStarNode pathNodeAtLoc = this.PathMap.GetPathNodeAtLoc(loc + new ShardEngineMath.Vec2((double)num, (double)num2), new MobileCollisionEntry[0]);
                        if (pathNodeAtLoc != null && !this.visitedPathNodes.Contains(pathNodeAtLoc))
                        {
                            this.visitedPathNodes.Add(pathNodeAtLoc);
                            IEnumerable<Vector3> bottom = (from x in pathNodeAtLoc.WorldBounds.Points
                                                           select x.ToVector3()).ToArray<Vector3>();
                            // The top of the box is the footprint lifted 5 units in y. For each
                            // node, the top corners are appended before the bottom corners.
                            IEnumerable<Vector3> top = (from x in bottom
                                                        select new Vector3(x.x, x.y + 5f, x.z)).ToArray<Vector3>();
                            this.nodeCube.Points = Enumerable.Concat<Vector3>(this.nodeCube.Points, Enumerable.Concat<Vector3>(top, bottom).ToArray<Vector3>()).ToArray<Vector3>();
                        }
                    }
                    else
                    {
                        CollisionNode node = this.PathMap.GetNodeAt(loc + new ShardEngineMath.Vec2((double)num, (double)num2));
                        if (node != null)
                        {
                            this.visitedNodes.Add(node);
                            VisualizerCube visualizerCube = this.nodeCube;
                            if (node.Blocked)
                            {
                                visualizerCube = this.blockedCube;
                            }
                            IEnumerable<Vector3> bottom = (from x in node.WorldBounds.Points
                                                           select x.ToVector3()).ToArray<Vector3>();
                            IEnumerable<Vector3> top = (from p in bottom
                                                        select new Vector3(p.x, p.y + 5f, p.z)).ToArray<Vector3>();
                            visualizerCube.Points = Enumerable.Concat<Vector3>(visualizerCube.Points, Enumerable.Concat<Vector3>(top, bottom).ToArray<Vector3>()).ToArray<Vector3>();
                        }
                    }
                    num2 += this.MinNodeSize;
                }
                num += this.MinNodeSize;
            }
        }
    }

    private void Start()
    {
        // The method is found by name, first called 0.1 seconds after start and then every 5
        // seconds, so renaming Rebuild stops the schedule.
        base.InvokeRepeating("Rebuild", 0.1f, 5f);
    }

    private CollisionPathMap PathMap
    {
        get
        {
            // The map is read on each access, so a rebuild uses whichever map ClientObjectManager
            // holds at that moment.
            return ClientObjectManager.Instance.CollisionPathMap;
        }
    }
}
