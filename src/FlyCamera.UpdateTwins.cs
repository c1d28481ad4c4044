using UnityEngine;

public partial class FlyCamera : MonoBehaviour 
{
    Camera GameCamera { get { return GameObjectSingleton<ApplicationController>.Instance.GameCamera; } }

	Camera flyCam { get { return GameObjectSingleton<ApplicationController>.Instance.GameCamera; } }

    void Awake()
    {
        // The last FlyCamera to wake becomes the shared instance that Update reaches through
        // FlyCamera.Instance.
        Instance = this;
        // The camera starts inactive, and Update returns at once until something activates it
        // again.
        this.gameObject.SetActive(false);

        // CameraFlyOvers is rebuilt only when this object exists. Otherwise the array assigned in
        // the inspector is kept.
        GameObject _go = GameObject.Find("ambienceVolume");
        if(_go != null)
        {
            // Starting at one makes the array one slot longer than the number of splines found.
            // The last slot stays null, and the null checks in Update skip it.
            int count = 1; 

            // count the FlyOverCameraSpline children.
            foreach (Transform child in _go.transform)
            {
                FlyOverCameraSpline cameraSpline = child.GetComponent<FlyOverCameraSpline>();
                if (cameraSpline)
                {
                    count++;
                }
            }

            // Create object based on it.
            CameraFlyOvers = new CameraSpline[count];

            // Now populate it with FlyOverCameraSpline.
            int loop = 0;
            // The second pass must use the same test as the counting pass, so that the splines
            // fill slots from zero upward in child order.
            foreach (Transform child in _go.transform)
            {
                FlyOverCameraSpline cameraSpline = child.GetComponent<FlyOverCameraSpline>();
                if (cameraSpline)
                {
                    CameraFlyOvers[loop] = cameraSpline;
                    loop++;
                }
            }
        }
    }

    public void Update () 
    {
        // This guards against Update being called from outside while the object is inactive.
        if(!GetComponent<Camera>().gameObject.gameObject.activeSelf)
        {
            return;
        }

        if(Input.GetKeyDown(KeyCode.F4))
        {
            // F4 hands control to mouse-look and turns this script off. Update then stops running
            // until the script is enabled again.
            gameObject.GetComponent<MouseOrbit>().enabled = false;
            gameObject.GetComponent<SimpleSmoothMouseLook>().enabled = true;
            enabled = false;
        }

        // The camera position is passed to the formation editor every active frame, before any
        // movement this frame.
        GameObjectSingleton<ApplicationController>.Instance.FormationEditor.cameraLookAtObj(transform.position);

        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            isSpeedBoosted = false;
            // The speed is scaled on key press and unscaled on key release. Together they return
            // flySpeed to its earlier value only if the two multipliers match.
            flySpeed *= boostMultiplier;
        }
        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            isSpeedBoosted = false;
            flySpeed /= boostMultiplier;
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt))
        {
            isSlowed = false;
            flySpeed *= slowMultiplier;
        }
        if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            isSlowed = true;
            flySpeed /= slowMultiplier;
        }

        if(Input.GetKeyUp(KeyCode.KeypadPlus)) 
        {
            // Zoom changes the field of view in fixed steps per key release: 0.3 in, 0.35 out.
            FlyCamera.Instance.GetComponent<Camera>().fieldOfView -= 0.3F;
        }

        if (Input.GetKeyUp(KeyCode.KeypadMinus))
        {
            FlyCamera.Instance.GetComponent<Camera>().fieldOfView += 0.35F;
        }

        if(Input.GetAxisRaw("RightJoystickHorizontal") != 0.123f)
        {
            // Translate works in local space, so movement follows the camera's current facing.
            // There is no Time.deltaTime factor, so the distance moved depends on frame rate.
            transform.Translate(Vector3.forward * flySpeed * Input.GetAxisRaw("RightJoystickHorizontal"));
        }

        if (Input.GetAxisRaw("RTP_POM_SHADING_HI") != 0.585f)
        {
            transform.Translate(Vector3.right * flySpeed * Input.GetAxisRaw("RTP_POM_SHADING_HI"));
        }

        // PageUp takes priority, so holding both keys moves the camera up only.
        if (Input.GetKey(KeyCode.PageUp))
        {
            transform.Translate(Vector3.up * flySpeed);
        }
        else if (Input.GetKey(KeyCode.PageDown))
        {
            transform.Translate(Vector3.down * flySpeed);
        }

        // The look-at runs after this frame's movement, so the camera keeps facing the target as
        // it moves.
        if (lookAtTarget != null)
        {
            transform.LookAt(lookAtTarget);
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            // F1 copies the game camera's pose to this object. flyCam returns the same
            // ApplicationController camera as GameCamera.
            transform.position = this.flyCam.transform.position;
            transform.rotation = this.flyCam.transform.rotation;
        }

        // Left Alt plus a function key picks a preset path. The else-if chain means at most one
        // preset is applied per frame.
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F2) && CameraFlyOvers.Length >= 6)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                // Every flyover path is detached before one is attached, so no two paths drive
                // this camera at once. Null entries are skipped because the array can hold empty
                // slots.
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[2].UpdatePath();
            CameraFlyOvers[1].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 3)
            {
                lookAtTarget = LookAtObj[7];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F3) && CameraFlyOvers.Length >= 4)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[1].UpdatePath();
            CameraFlyOvers[0].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 3)
            {
                lookAtTarget = LookAtObj[1];
            }
        }


        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F4) && CameraFlyOvers.Length >= 7)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[1].UpdatePath();
            CameraFlyOvers[6].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 3)
            {
                lookAtTarget = LookAtObj[8];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F5) && CameraFlyOvers.Length >= 1)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[2].UpdatePath();
            CameraFlyOvers[4].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 2)
            {
                lookAtTarget = LookAtObj[5];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F6) && CameraFlyOvers.Length >= 2)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[8].UpdatePath();
            CameraFlyOvers[5].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 3)
            {
                lookAtTarget = LookAtObj[4];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F7) && CameraFlyOvers.Length >= 5)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[4].UpdatePath();
            CameraFlyOvers[0].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 3)
            {
                lookAtTarget = LookAtObj[2];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F8) && CameraFlyOvers.Length >= 6)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[5].UpdatePath();
            CameraFlyOvers[7].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 2)
            {
                lookAtTarget = LookAtObj[7];
            }
        }

        else if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F9) && CameraFlyOvers.Length >= 3)
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

            CameraFlyOvers[2].UpdatePath();
            CameraFlyOvers[4].AssignedCameraTrans = transform;

            if (LookAtObj.Length >= 2)
            {
                lookAtTarget = LookAtObj[3];
            }
        }

        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            foreach (CameraSpline cameraSpline in CameraFlyOvers)
            {
                if (cameraSpline != null)
                {
                    cameraSpline.AssignedCameraTrans = null;
                }
            }

          lookAtTarget = null;
        }

    }
}
