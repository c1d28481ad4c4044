using UnityEngine;

 
public partial class FlyCamera : MonoBehaviour 
{
    public static FlyCamera Instance;
	public CameraSpline[] CameraFlyOvers;
    public Transform[] LookAtObj;

    /// <summary>
    /// If true, it will enable the fly camera
    /// </summary>
    bool isFlyActive = false;


    /// <summary>
    /// Whether the speed boost is active or not
    /// </summary>
    bool isSpeedBoosted = false;

    /// <summary>
    /// Whether the slow-down is active or not
    /// </summary>
    bool isSlowed = false;

    Transform lookAtTarget = null;

	 
}
