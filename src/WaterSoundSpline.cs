/*
 * Places a sound object on a spline built from this object's child transforms, ordered by name.
 * Start calls UpdatePath, which stores the spline points in PathPoints, keeps an enumerator over
 * them and sums the polyline length. While AssignedSoundObject is set, Update snaps it each frame
 * to the spline point nearest the local player. With a single child node there is no spline, and
 * the object is held at that node's position instead. OnDrawGizmos draws the nodes and the spline
 * in world space.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WaterSoundSpline : MonoBehaviour
{
    public int PathSmoothness = 10;
    public Transform AssignedSoundObject;
    public bool UseLocalSpace;

    /// <summary>
    /// Set only when GetObjectPath finds a single node, and used as the fixed position whenever
    /// PathPoints is null.
    /// </summary>
    protected Vector3 PathOrigin = Vector3.zero;

    /// <summary>
    /// Built by UpdatePath over the spline points. MoveObjectAlongPath rewinds and walks it on
    /// every call, so it must exist whenever PathPoints is non-null.
    /// </summary>
    private IEnumerator<Vector3> currentPathSplinedMatrix;
    protected IEnumerable<Vector3> PathPoints;

    protected float PathLength;
    protected float ClosestPathLength;

    /// <summary>Will return all child transforms as the waypoint path. Filters children with current transform in case user put the Spline into their children.</summary>
    public Transform[] PathNodes 
    { 
        get 
        {
            // Runs a fresh child query on every access. Sorting by name means the children's
            // hierarchy order is ignored.
            return GetComponentsInChildren<Transform>().Where(t => t != transform).OrderBy(t => t.gameObject.name).ToArray();
        }
    }

	private void Update()
	{
		if(AssignedSoundObject != null)
		{
            MoveObjectAlongPath(AssignedSoundObject, 0f, false);
		}
    }
    
	#region Editor
	private void OnDrawGizmos()
    {
        foreach (var item in PathNodes)
            Gizmos.DrawSphere(item.position, 0.25f);

        if (PathNodes.Length >= 2)
        {
            IEnumerator NewPath = CatmullRomSpline.NewCatmullRom(PathNodes.Select(node => node.position).ToArray(), PathSmoothness, false).GetEnumerator();
            Vector3 StartingPoint = PathNodes[0].position;
            Vector3 previousPoint = StartingPoint;

            // The first spline point is skipped, and lines start from the first node instead. The
            // loop stops early if the spline comes back to the first node.
            NewPath.MoveNext();
            while (NewPath.MoveNext())
            {
                Vector3 currentPoint = (Vector3)NewPath.Current;                
                Gizmos.DrawSphere(currentPoint, 0.1f);
                Gizmos.DrawLine(previousPoint, currentPoint);

                previousPoint = currentPoint;
                if (previousPoint == StartingPoint)
                    break;
            }
        }

    }
    #endregion

    #region Start and Update    
    protected virtual void Start()
    {
        UpdatePath();
    }
    #endregion

    #region Path and Movement Methods
    public void UpdatePath()
    {
        PathPoints = GetObjectPath();
        if(PathPoints != null)
        {
            PathLength = 0;
            currentPathSplinedMatrix = new VertexEnumerator(PathPoints.ToArray());
            // Primes the enumerator so Current is the first point. Each later step adds one
            // segment length to PathLength.
            currentPathSplinedMatrix.MoveNext();
            Vector3 previousPoint = currentPathSplinedMatrix.Current, currentPoint = Vector3.zero;

            while (currentPathSplinedMatrix.MoveNext())
            {
                currentPoint = currentPathSplinedMatrix.Current;
                PathLength += Vector3.Distance(previousPoint, currentPoint);
                previousPoint = currentPoint;
            }
        }
    }

    /// <summary>Returns a Catmull-Rom spline through the node positions. If there is only one node, its position is stored as the path origin and null is returned.</summary>
    /// <returns>Returns an IEnumerable of position vector3 values</returns>
    public IEnumerable<Vector3> GetObjectPath()
    {
		IEnumerable<Vector3> path = null;

        if (UseLocalSpace)
        {
            path = PathNodes.Select(node => node.localPosition);
        }
        else
        {
            path = PathNodes.Select(node => node.position);
        }

        // Count and ToArray each enumerate the lazy Select, which queries PathNodes again. With no
        // child nodes, First throws InvalidOperationException.
        if (path.Count() > 1)
            return CatmullRomSpline.NewCatmullRom(path.ToArray(), PathSmoothness, false);

        PathOrigin = path.First();
        return null;
    }

    public void MoveObjectAlongPath(Transform objectToMove, float time, bool andWait = false)
    {
        if (PathPoints != null)
        {
            IEnumerator<Vector3> pathPositionTracker = currentPathSplinedMatrix;
            pathPositionTracker.Reset();
            // This MoveNext consumes the first point, so the loop below compares from the second
            // point onward.
            pathPositionTracker.MoveNext();
            Vector3 pathPosition = pathPositionTracker.Current;
            LocalPlayer player = GameObjectSingleton<ApplicationController>.Instance.Player;
            if (player == null)
            {
                return;
            }
            // In local space, the player is converted into this transform's space to match the
            // nodes' localPosition values.
            Vector3 closestTargetPosition = UseLocalSpace ? transform.InverseTransformPoint(player.transform.position) : player.transform.position;
            float closestDistance = 0f;
            Vector3 TargetPosition = Vector3.zero;
            while (pathPositionTracker.MoveNext())
            {
                pathPosition = pathPositionTracker.Current;
                float distance = (closestTargetPosition - pathPosition).sqrMagnitude;
                // A zero closestDistance means nothing has been found yet. Squared distances sort
                // the same as real distances. Example: with points (0,0,0), (1,0,0) and (3,0,0)
                // and the player at (2.8,0,0), the point (1,0,0) gives 3.24 and (3,0,0) gives
                // 0.04, so the target is (3,0,0).
                if (closestDistance == 0f)
                {
                    closestDistance = distance;
                    TargetPosition = pathPosition;
                }
                if (closestDistance > distance)
                {
                    closestDistance = distance;
                    TargetPosition = pathPosition;
                }
            }
            // A zero TargetPosition counts as no result, and the object is left where it is.
            if (TargetPosition != Vector3.zero)
            {
                if (UseLocalSpace)
                {
                    objectToMove.localPosition = TargetPosition;
                    return;
                }
                objectToMove.position = TargetPosition;
            }
        }
        else if (UseLocalSpace)
        {
            // With no spline, the object is pinned to the single node's position, and it is
            // written only when it differs.
            if (objectToMove.localPosition != PathOrigin)
            {
                objectToMove.localPosition = PathOrigin;
                return;
            }
        }
        else if (objectToMove.position != PathOrigin)
        {
            objectToMove.position = PathOrigin;
        }
    }

    /// <summary>
    /// Needs PathPoints from a path of two or more nodes. Because the comparison is strict, ties
    /// keep the earlier point. Example: with points (0,0,0), (0,0,2) and (0,0,5) and the object at
    /// (0,0,4), the distances are 4, 2 and 1 and the lengths are 0, 2 and 5. The object moves to
    /// (0,0,5), and ClosestPathLength becomes 5.
    /// </summary>
    public void MoveToClosestPosition(Transform objectToMove)
    {
        Vector3 closestPoint = Vector3.zero;
        float closestDistance = float.MaxValue;
        float closestLength = 0f;
        Vector3 previousPoint = PathPoints.First();
        Vector3 objectPosition = UseLocalSpace ? objectToMove.localPosition : objectToMove.position;
        float travelledLength = 0f;

        foreach (Vector3 point in PathPoints)
        {
            float distance = Vector3.Distance(point, objectPosition);
            // On the first pass the point is measured against itself, so the length starts at 0.
            // It then grows by each segment up to the current point.
            travelledLength += Vector3.Distance(point, previousPoint);
            if (distance < closestDistance)
            {
                closestPoint = point;
                closestDistance = distance;
                closestLength = travelledLength;
            }
            previousPoint = point;
        }

        if (UseLocalSpace)
            objectToMove.localPosition = closestPoint;
        else
            objectToMove.position = closestPoint;

        ClosestPathLength = closestLength;
    }
    #endregion
}
