/*
 * Eases a detached mesh toward a target each frame while it is farther than a minimum distance,
 * turns it to face the target, and reports the step size to its Animator.
 */
using UnityEngine;

public class FamiliarScript : MonoBehaviour
{

    public GameObject lerpTarget;
    public float FamiliarSpeed=0.1f;
    public float MinFollowDistance=1f;
    public GameObject mesh;
    public Animator mecanim;
    public bool moving=false;

    private void Update () {if ((lerpTarget != null) && (mesh != null))
        {
            Vector3 difference = lerpTarget.transform.position - mesh.transform.position;
            if (Vector3.Distance(difference, Vector3.zero) > MinFollowDistance)
            {
                // The step is a fraction of the gap, so a speed of 0.1 closes 0.1% per frame and
                // slows near the target.
                mesh.transform.position += (difference * FamiliarSpeed)/100;
                if (moving == false) { moving = true; }
            }
            else
            {
                if (moving == true) { moving = false; }
            }
            mesh.transform.LookAt(lerpTarget.transform.position);
            mecanim.SetFloat("Speed", ((difference * FamiliarSpeed)/100).magnitude);
        }
    }
    private void Start () {
            // The mesh is unparented so it no longer follows this object, which is why OnDestroy
            // destroys it explicitly.
            mesh.transform.parent = null;
            mecanim = mesh.transform.GetComponent<Animator>();

    }
    private void OnDestroy () {
	if ((mesh != null))
        {
            Destroy(mesh);
        }
	}
}
