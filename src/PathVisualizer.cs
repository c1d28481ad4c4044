/*
 * Draws a smoothed path through this object's numerically named descendant transforms as editor
 * gizmos. The descendants are sorted into waypoints, their positions are fed to a Catmull-Rom
 * spline generator, and successive generated points are joined with lines.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
public class PathVisualizer : MonoBehaviour
{

    public Color pathColor = Color.white;
    public int PathSmoothness = 10;
    public void OnDrawGizmos()
    {
        if (ChildWaypoints.Length >= 2)
        {
            Transform[] prArr = ChildWaypoints;

            Vector3[] prArr2 = prArr.Select(t => t.position).ToArray();

            IEnumerator prIterator = CatmullRomSpline.NewCatmullRom(prArr2, PathSmoothness, false).GetEnumerator();
            
            var st = ChildWaypoints[0].position;
            var last = st;
            // Discards the first generated point, because drawing already starts from the first
            // waypoint's position.
            prIterator.MoveNext();
            while (prIterator.MoveNext())
            {
                var next = (Vector3)prIterator.Current;
                Gizmos.color = pathColor;
                Gizmos.DrawLine(last, next);
                last = next;
                if (last == st)
                    break;
            }
        }
    }
    public Transform[] ChildWaypoints
    {
        get
        {
            var transforms = GetComponentsInChildren<Transform>();
            // Sorting parses names as integers, so "1", "2", "10" come out in that order rather
            // than string order; a non-numeric name makes int.Parse throw.
            return transforms.Where(t => t != transform).OrderBy(t => int.Parse(t.gameObject.name)).ToArray();
        }
    }
}
