/*
 * Switches a tree between visual states given as an integer: full tree (0), stump (1), nothing
 * shown (2) and high-quality full tree (3). UpdateVisualState forwards to SetVisualState, which
 * turns the mesh objects and the transparency collider child on or off and tracks which mesh and
 * animator are active. Entering the stump state may instead play a fall animation on the standing
 * mesh and attach a CustomFadeObject to it. That mesh stays visible until a fade-complete callback
 * hides it and restores its saved pose. The isFading flag links the two steps and blocks a new
 * fall while one is running.
 */
using System.Linq;
using UnityEngine;

public class TreeStateHandler : MonoBehaviour, IVisualStateTarget, IFadeListener
{
    public GameObject FullMesh;
    public GameObject StumpMesh;
    public GameObject HQFullMesh;

    /// <summary>
    /// Optional child object; every use checks it first because it may be missing.
    /// </summary>
    private Transform transparencyCollider;
    private MeshRenderer[] fullMeshRenderers;
    private BillboardRenderer fullBillboard;
    private Animator fullAnimator;
    private Rigidbody fullRigidbody;

    private MeshRenderer[] hqMeshRenderers;
    private BillboardRenderer hqBillboard;
    private Animator hqAnimator;
    private Rigidbody hqRigidbody;

    private MeshRenderer singleRenderer;
    private CustomFadeObject fadeObject;

    /// <summary>
    /// Mesh and animator of the last full-tree state (0 or 3); state 1 leaves them unchanged, and
    /// OnFadeComplete acts on this pair.
    /// </summary>
    private GameObject activeMesh;
    private Animator activeAnimator;
    /// <summary>
    /// Starts at 0, so a first call with state 0 is ignored and the scene's initial setup stays as
    /// it is.
    /// </summary>
    private int currentState;
    private bool isFading;
    /// <summary>
    /// Pose of the falling mesh taken when a fall starts; the fade callbacks put it back so the
    /// mesh stands upright when shown again.
    /// </summary>
    private Vector3 savedPosition;
    private Quaternion savedRotation;

    public void UpdateVisualState(int state)
    {
        SetVisualState(state);
    }

    private void Awake()
    {
        // Only a direct child with this name is found; the result may be null.
        transparencyCollider = transform.Find("TransparencyCollider");
        // FullMesh must be assigned before Awake runs, while HQFullMesh is optional and checked.
        fullAnimator = FullMesh.GetComponent<Animator>();
        if (HQFullMesh)
        {
            hqAnimator = HQFullMesh.GetComponent<Animator>();
        }
        activeMesh = FullMesh;
        activeAnimator = fullAnimator;
    }

    /// <summary>
    /// Turns the full tree's renderers, billboard and collision detection on or off together; none
    /// of these fields is null-checked, so all must be set before this is called.
    /// </summary>
    private void UpdateFullMeshesState(bool enabled)
    {
        for (int i = 0; i < fullMeshRenderers.Length; i++)
        {
            fullMeshRenderers[i].enabled = enabled;
        }
        fullBillboard.enabled = enabled;
        fullRigidbody.detectCollisions = enabled;
    }

    /// <summary>
    /// Same as UpdateFullMeshesState, but for the high-quality mesh's parts.
    /// </summary>
    private void UpdateHQFullMeshesState(bool enabled)
    {
        for (int i = 0; i < hqMeshRenderers.Length; i++)
        {
            hqMeshRenderers[i].enabled = enabled;
        }
        hqBillboard.enabled = enabled;
        hqRigidbody.detectCollisions = enabled;
    }

    private void SetVisualState(int state)
    {
        // Repeating the current state does nothing, so a fall is not restarted.
        if (state == currentState)
        {
            return;
        }
        // A state outside 0 to 3 changes no object but is still stored as currentState.
        switch (state)
        {
            case 0:
                {
                    if (StumpMesh != null)
                    {
                        StumpMesh.SetActive(value: false);
                    }
                    if (FullMesh != null)
                    {
                        FullMesh.SetActive(value: true);
                    }
                    if (HQFullMesh != null)
                    {
                        HQFullMesh.SetActive(value: false);
                    }
                    if ((bool)transparencyCollider)
                    {
                        transparencyCollider.gameObject.SetActive(value: true);
                    }
                    activeMesh = FullMesh;
                    activeAnimator = fullAnimator;
                    break;
                }
            case 1:
                // The fall only plays if no fade is running and some mobile is within 5 units.
                // Otherwise the tree switches to the stump at once.
                // The mesh that falls depends on the previous state: FullMesh after state 0,
                // HQFullMesh after any other state. Without that mesh the tree switches at once.
                GameObject gameObject = ((currentState == 0) ? FullMesh : HQFullMesh);
                if (!isFading && gameObject != null && ClientObjectManager.Instance.MobileInstances.FirstOrDefault((MobileInstance mobile) => Vector3.Distance(mobile.transform.position, transform.position) < 5d) != null)
                {
                    // Position is saved in world space and rotation in local space, and the
                    // callbacks restore each in the same space.
                    savedPosition = gameObject.transform.position;
                    savedRotation = gameObject.transform.localRotation;
                    Animator component = gameObject.GetComponent<Animator>();
                    if ((bool)component)
                    {
                        component.enabled = true;
                        component.Play("TreeFall");
                    }
                    // The fade component is added here and destroyed in the completion callback.
                    // Its target and action name point back to this object and to the private
                    // FadeComplete method by name.
                    fadeObject = gameObject.AddComponent<CustomFadeObject>();
                    fadeObject.FadeCompleteTarget = base.gameObject;
                    fadeObject.FadeCompleteAction = "FadeComplete";
                    fadeObject.FadeOnStart = true;
                    fadeObject.FadeStartAlpha = 0.8f;
                    fadeObject.FadeSpeed = 1.2f;
                    isFading = true;
                }
                // During a fall the falling mesh stays active so it can be seen, and the callback
                // hides it later. If an earlier fade is still running, neither branch runs and the
                // full meshes keep their current active state.
                if (!isFading)
                {
                    if (FullMesh != null)
                    {
                        FullMesh.SetActive(value: false);
                    }
                    if (HQFullMesh != null)
                    {
                        HQFullMesh.SetActive(value: false);
                    }
                }
                // The stump is shown at once, even while the fall plays.
                if (StumpMesh != null)
                {
                    StumpMesh.SetActive(value: true);
                }
                if ((bool)transparencyCollider)
                {
                    transparencyCollider.gameObject.SetActive(value: false);
                }
                break;
            case 2:
                {
                    // Hides every part, including the transparency collider; activeMesh and
                    // activeAnimator keep their last values.
                    if (StumpMesh != null)
                    {
                        StumpMesh.SetActive(value: false);
                    }
                    if (FullMesh != null)
                    {
                        FullMesh.SetActive(value: false);
                    }
                    if (HQFullMesh != null)
                    {
                        HQFullMesh.SetActive(value: false);
                    }
                    if ((bool)transparencyCollider)
                    {
                        transparencyCollider.gameObject.SetActive(value: false);
                    }
                    break;
                }
            case 3:
                {
                    if (StumpMesh != null)
                    {
                        StumpMesh.SetActive(value: false);
                    }
                    if (FullMesh != null)
                    {
                        FullMesh.SetActive(value: false);
                    }
                    if (HQFullMesh != null)
                    {
                        HQFullMesh.SetActive(value: true);
                    }
                    if ((bool)transparencyCollider)
                    {
                        transparencyCollider.gameObject.SetActive(value: true);
                    }
                    activeMesh = HQFullMesh;
                    activeAnimator = hqAnimator;
                    break;
                }
        }
        currentState = state;
    }

    /// <summary>
    /// Undoes a fall on activeMesh: it destroys the stored fade component, hides the mesh, restores
    /// its saved pose and disables its animator.
    /// </summary>
    public void OnFadeComplete(Transform sender)
    {
        Destroy(fadeObject);
        activeMesh.SetActive(value: false);
        activeMesh.transform.position = savedPosition;
        activeMesh.transform.localRotation = savedRotation;
        if ((bool)activeAnimator)
        {
            activeAnimator.enabled = false;
        }
        isFading = false;
    }

    /// <summary>
    /// Does the same clean-up as OnFadeComplete but always on FullMesh, finding the fade component
    /// and the animator on it instead of using the stored fields.
    /// </summary>
    private void FadeComplete(Transform sender)
    {
        Destroy(FullMesh.GetComponent<CustomFadeObject>());
        FullMesh.SetActive(value: false);
        FullMesh.transform.position = savedPosition;
        FullMesh.transform.localRotation = savedRotation;
        Animator component = FullMesh.GetComponent<Animator>();
        if ((bool)component)
        {
            component.enabled = false;
        }
        // Clearing the flag lets the next entry into state 1 play a fall again.
        isFading = false;
    }
}
