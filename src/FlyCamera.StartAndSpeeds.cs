/*
 * On start, registers this instance, deactivates its own GameObject, and collects each direct
 * child of the "FlyOverPaths" object that carries a FlyOverCameraSpline into CameraFlyOvers.
 */
using UnityEngine;

public partial class FlyCamera : MonoBehaviour
{
    void Start()
    {
        Instance = this;
        this.gameObject.SetActive(false);
        // If no object with that name exists, CameraFlyOvers keeps whatever it held before.
        GameObject foo = GameObject.Find("FlyOverPaths");
        if (foo != null)
        {
            // Counting first sizes the array exactly, so the second pass fills every slot with no
            // nulls left over.
            int numPath = 0;
            foreach (Transform t in foo.transform)
            {
                if (t.GetComponent<FlyOverCameraSpline>())
                {
                    ++numPath;
                }
            }

            CameraFlyOvers = new CameraSpline[numPath];

            int pathCounter = 0;
            foreach (Transform t in foo.transform)
            {
                FlyOverCameraSpline spline = t.GetComponent<FlyOverCameraSpline>();
                if (spline)
                {
                    CameraFlyOvers[pathCounter] = spline;
                    ++pathCounter;
                }
            }
        }
    }


    public float flySpeed = 10.0f;
    /// <summary>
    /// Read from the ApplicationController singleton on every access rather than cached here.
    /// </summary>
    public Camera GameCamera { get { return GameObjectSingleton<ApplicationController>.Instance.GameCamera; } }
    private float BaseSpeed = 30.0f;
    private float SlowSpeed = 3.0f;
    private float FastSpeed = 0.2f;
}
