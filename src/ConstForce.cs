using MeltaRa.Effects.Trails;
using UnityEngine;

public class ConstForce : MonoBehaviour {
	public float speed;

	// Use this for initialization
	private void Start () {}
	
	// Update is called once per frame
	private void Update () {
		// Only plumes on this object are updated, not on its children; force is refreshed every
		// frame to follow turning.
		SmokePlume[] componentsInChildren = this.GetComponents<SmokePlume>();
		for (int icomp = 0; icomp < componentsInChildren.Length; icomp++) {
			componentsInChildren[icomp].ConstantForce = transform.forward * speed;
		}
	}
}
