/*
 * Finds the ClientObject under the mouse by casting a screen ray against the mouse-over layer, and
 * keeps it in CurrentMouseOver. Each call to UpdateMouseOverObject recomputes the hit. When
 * several objects overlap, a priority-layer hit wins. A Mobile stays selected briefly after the
 * ray stops finding anything.
 */
using System.Linq;
using UnityEngine;

public class MouseOverTracker {
    public ClientObject CurrentMouseOver;
    public Camera PickCamera;

    private float hoverExpireTime;
    /// <summary>
    /// Seconds a Mobile stays hovered after the ray last found a ClientObject.
    /// </summary>
    private float hoverGraceSeconds = 0.5f;
    /// <summary>
    /// Screen distance the mouse may move while a Mobile lingers before the Mobile is dropped.
    /// </summary>
    private float maxMouseDrift = 30f;
    private Vector3 lastMousePosition = Vector3.zero;

    public void ClearMouseOverObject() {
        CurrentMouseOver = null;
    }

    public void UpdateMouseOverObject(Vector3 mousePosition) {
        Camera camera = (PickCamera != null) ? PickCamera : Camera.main;
        ClientObject found = null;
        Ray ray = camera.ScreenPointToRay(mousePosition);
        RaycastHit? hit = null;
        var hits = System.Linq.Enumerable.OrderBy<RaycastHit, float>(Physics.RaycastAll(ray, Mathf.Infinity, 1 << PositionConverter.MouseOverLayer), (candidate) => candidate.distance);
        int hitCount = hits.Count();
        if (hitCount == 1) {
            hit = hits.First();
        } else if (hitCount > 1) {
            var priorityHits = System.Linq.Enumerable.OrderBy<RaycastHit, float>(Physics.RaycastAll(ray, Mathf.Infinity, 1 << PositionConverter.MouseOverPriorityLayer), (candidate) => candidate.distance);
            hit = priorityHits.Any() ? priorityHits.First() : hits.First();
        }
        if (hit != null) {
            var root = hit.Value.transform.root;
            // A carry-slot hit falls back to the second-nearest ordinary hit. With only one hit,
            // nothing is found.
            if (root == ClientObjectManager.Instance.CarrySlot) {
                root = null;
                if (hitCount > 1) {
                    hit = new RaycastHit?(hits.ElementAt(1));
                    if (hit != null) {
                        root = hit.Value.transform.root;
                    }
                }
            }
            if (root != null) {
                found = hit.Value.transform.gameObject.GetComponentInParent<ClientObject>();
            }
        }
        if (CurrentMouseOver != null && found == null) {
            // A non-Mobile clears as soon as the ray finds nothing.
            if (!(CurrentMouseOver is Mobile)) {
                CurrentMouseOver = null;
            } else if (Time.time >= hoverExpireTime) {
                CurrentMouseOver = null;
            } else if (Vector3.Distance(lastMousePosition, mousePosition) > maxMouseDrift) {
                CurrentMouseOver = null;
            }
        } else {
            // This also runs when both are null, which restarts the grace window from now.
            CurrentMouseOver = found;
            hoverExpireTime = Time.time + hoverGraceSeconds;
            lastMousePosition = mousePosition;
        }
    }
}
