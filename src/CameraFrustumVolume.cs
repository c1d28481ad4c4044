/*
 * Computes a camera's view volume in world space as eight corner points and six bounding planes,
 * and tests axis-aligned boxes against those planes. BuildForCamera fills the corner array from
 * the camera's transform and projection, then replaces the plane array with Unity's frustum
 * planes. Every accessor and the box test read those two arrays until the next build.
 */
using UnityEngine;

public class CameraFrustumVolume
{
    public Vector3 NearTopRight { get { return m_ComputedWorldPoints[1]; } }
    public Vector3 NearTopLeft { get { return m_ComputedWorldPoints[0]; } }
    public Vector3 NearBottomRight { get { return m_ComputedWorldPoints[2]; } }
    public Vector3 NearBottomLeft { get { return m_ComputedWorldPoints[3]; } }
    public Vector3 FarTopLeft { get { return m_ComputedWorldPoints[4]; } }
    public Vector3 FarTopRight { get { return m_ComputedWorldPoints[5]; } }
    public Vector3 FarBottomRight { get { return m_ComputedWorldPoints[6]; } }
    public Vector3 FarBottomLeft { get { return m_ComputedWorldPoints[7]; } }
    /// <summary>
    /// Returns a clone, so callers can change it without altering the stored corners.
    /// </summary>
    public Vector3[] CornerPointsCopy { get { return (m_ComputedWorldPoints.Clone() as Vector3[]); } }
    /// <summary>
    /// Indices 0-3 are the near face and 4-7 the far face, each ordered top-left, top-right,
    /// bottom-right, bottom-left as seen from the camera.
    /// </summary>
    private Vector3[] m_ComputedWorldPoints = new Vector3[8];

    public Plane LeftPlane { get { return m_ComputedPlanes[0]; } }//Left
    public Plane RightPlane { get { return m_ComputedPlanes[1]; } }//Right
    public Plane BottomPlane { get { return m_ComputedPlanes[2]; } }
    public Plane TopPlane { get { return m_ComputedPlanes[3]; } }
    public Plane NearPlane { get { return m_ComputedPlanes[4]; } }//Near
    public Plane FarPlane { get { return m_ComputedPlanes[5]; } }//Far
    public Plane[] PlanesCopy { get { return (m_ComputedPlanes.Clone() as Plane[]); } }
    /// <summary>
    /// Planes are stored in the order left, right, bottom, top, near, far, which is the order
    /// Unity's CalculateFrustumPlanes returns and which the properties above index into.
    /// </summary>
    private Plane[] m_ComputedPlanes = new Plane[6];

    public void BuildForCamera(Camera camera)
    {
        // Corners and planes are derived separately from the same camera, so neither call depends
        // on the other's result.
        IdentifyVolumeWorldSpacePointsForCamera(camera);
        CalculateWorldSpacePlanes(camera);
    }

    private void CalculateWorldSpacePlanes(Camera camera)
    {
        m_ComputedPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
    }
    public bool ContainsWorldSpaceAABB(Bounds aabb)
    {
        // True when the box lies inside or crosses the planes from the last build.
        return GeometryUtility.TestPlanesAABB(m_ComputedPlanes, aabb);
    }

    /// <summary>
    /// Computes the 8 points that define the bounds of the frustum boundaries (but does not actually build the frustum).
    /// </summary>
    /// <param name="camera">The camera the compute world space points for</param>
    private void IdentifyVolumeWorldSpacePointsForCamera(Camera camera)
    {
        // With no camera the corners keep their previous values, or zero vectors if never built.
        if (camera == null)
        {
            return;
        }

        Transform camTransform = camera.transform;
        Vector3 camTransformPos = camTransform.position;
        Vector3 camTransformRight = camTransform.right;
        Vector3 camTransformUp = camTransform.up;
        Vector3 camTransformForward = camTransform.forward;

        float halfFOVRad;
        float adjacentTransformRight;
        if (camera.orthographic)
        {
            // Here adjacentTransformRight is half the view height and halfFOVRad holds half the
            // width, orthographicSize times aspect; e.g. size 5 and aspect 2 give a 20 by 10
            // rectangle at both near and far distances.
            adjacentTransformRight = camera.orthographicSize;
            halfFOVRad = adjacentTransformRight * camera.aspect;
            // Each corner starts at the camera position, moves forward to the clip distance, then
            // along right and up by the half extents, with the signs choosing the corner.
            m_ComputedWorldPoints[0] = camTransformPos + (camTransformForward * camera.nearClipPlane) - (camTransformRight * halfFOVRad) + (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[1] = camTransformPos + (camTransformForward * camera.nearClipPlane) + (camTransformRight * halfFOVRad) + (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[2] = camTransformPos + (camTransformForward * camera.nearClipPlane) + (camTransformRight * halfFOVRad) - (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[3] = camTransformPos + (camTransformForward * camera.nearClipPlane) - (camTransformRight * halfFOVRad) - (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[4] = camTransformPos + (camTransformForward * camera.farClipPlane) - (camTransformRight * halfFOVRad) + (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[5] = camTransformPos + (camTransformForward * camera.farClipPlane) + (camTransformRight * halfFOVRad) + (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[6] = camTransformPos + (camTransformForward * camera.farClipPlane) + (camTransformRight * halfFOVRad) - (camTransformUp * adjacentTransformRight);
            m_ComputedWorldPoints[7] = camTransformPos + (camTransformForward * camera.farClipPlane) - (camTransformRight * halfFOVRad) - (camTransformUp * adjacentTransformRight);
        }
        else
        {
            // Tangent of half the vertical field of view is half the view height per unit of
            // distance; e.g. 60 degrees gives tan 30° ≈ 0.577.
            halfFOVRad = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);

            // Multiplying by aspect gives half the width per unit distance, e.g. 0.577 × 16/9 ≈
            // 1.026.
            float halfFOVRadAspect = halfFOVRad * camera.aspect;
            // Half extents grow linearly with distance: at near 0.3 the half width is about 0.31,
            // at far 1000 about 1026.
            float vectorRightAdditionNear = halfFOVRadAspect * camera.nearClipPlane;
            float vectorRightAdditionFar = halfFOVRadAspect * camera.farClipPlane;

            float vectorUpAdditionNear = halfFOVRad * camera.nearClipPlane;
            float vectorUpAdditionFar = halfFOVRad * camera.farClipPlane;

            // Same corner construction and order as the orthographic branch, but each face uses
            // the extents for its own distance.
            m_ComputedWorldPoints[0] = camTransformPos + (camTransformForward * camera.nearClipPlane) - (camTransformRight * vectorRightAdditionNear) + (camTransformUp * vectorUpAdditionNear);
            m_ComputedWorldPoints[1] = camTransformPos + (camTransformForward * camera.nearClipPlane) + (camTransformRight * vectorRightAdditionNear) + (camTransformUp * vectorUpAdditionNear);
            m_ComputedWorldPoints[2] = camTransformPos + (camTransformForward * camera.nearClipPlane) + (camTransformRight * vectorRightAdditionNear) - (camTransformUp * vectorUpAdditionNear);
            m_ComputedWorldPoints[3] = camTransformPos + (camTransformForward * camera.nearClipPlane) - (camTransformRight * vectorRightAdditionNear) - (camTransformUp * vectorUpAdditionNear);
            m_ComputedWorldPoints[4] = camTransformPos + (camTransformForward * camera.farClipPlane) - (camTransformRight * vectorRightAdditionFar) + (camTransformUp * vectorUpAdditionFar);
            m_ComputedWorldPoints[5] = camTransformPos + (camTransformForward * camera.farClipPlane) + (camTransformRight * vectorRightAdditionFar) + (camTransformUp * vectorUpAdditionFar);
            m_ComputedWorldPoints[6] = camTransformPos + (camTransformForward * camera.farClipPlane) + (camTransformRight * vectorRightAdditionFar) - (camTransformUp * vectorUpAdditionFar);
            m_ComputedWorldPoints[7] = camTransformPos + (camTransformForward * camera.farClipPlane) - (camTransformRight * vectorRightAdditionFar) - (camTransformUp * vectorUpAdditionFar);
        }
    }
}
